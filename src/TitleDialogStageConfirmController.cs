/*
 * Stage confirmation view. It shows the parent's stage name whenever it is enabled and starts the
 * battle transition for that stage when OK is pressed.
 */
using UnityEngine;

/// <summary>
/// ステージ確認ダイアログのコントローラー
/// </summary>
public class TitleDialogStageConfirmController : MonoBehaviour {
	[SerializeField]
	private UILabel stageName;

	/// <summary>
	/// 親オブジェクト
	/// </summary>
	[SerializeField]
	private TitleDialogController parent;

	private void Awake() {
		gameObject.SetActive(false);
	}

	private void OnEnable() {
		stageName.text = parent.Stage.DisplayName;
	}

	public void OnPressOkBtn() {
		Title.Instance.SwitchToBattle(parent.Stage);
	}
}
