/*
 * Exit confirmation view. It starts hidden and quits the application through Title when OK is
 * pressed.
 */
using UnityEngine;

public class TitleDialogExitConfirmController : MonoBehaviour {
	/// <summary>
	/// 親オブジェクト
	/// </summary>
	[SerializeField]
	private TitleDialogController parent;

	private void Awake() {
		gameObject.SetActive(false);
	}

	public void OnPressOkBtn() {
        Title.Instance.Exit();
	}
}
