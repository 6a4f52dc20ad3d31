/*
 * Shared view for the stage reject and tweet dialogs. It shows one of two message sprites, chosen
 * by the dialog type.
 */
using UnityEngine;

public class TitleDialogOtherController : MonoBehaviour {
	/// <summary>
	/// 親オブジェクト
	/// </summary>
	[SerializeField]
	private TitleDialogController parent;

	[SerializeField]
	private UI2DSprites message;

	private const int RejectSpriteId = 1;
	private const int TweetSpriteId = 0;

	private void Awake() {
		gameObject.SetActive(false);
	}

	public void SetDialogType(TitleDialogController.DialogType dialogType) {
		// Every type other than StageReject maps to the tweet sprite.
		message.Show(dialogType == TitleDialogController.DialogType.StageReject ? RejectSpriteId : TweetSpriteId);
	}
}
