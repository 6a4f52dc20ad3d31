/*
 * Holds the single title dialog and its four child views, showing exactly one child for each
 * dialog type. Callers set the type and any stage or equipment, then turn the object on. OnEnable
 * maps the type to a child, and that child reads Stage or Equipment back through its parent
 * reference. The close button hides the dialog and gives input back to the title screen.
 */
using UnityEngine;

public class TitleDialogController : MonoBehaviour {
	private DialogType mDialogType;

	// ダイアログの種類
	public enum DialogType {
		StageConfirm,
		StageReject,
		ShopConfirm,
		Tweet,
		Exit
	};

    // ダイアログの表示オブジェクト
	[SerializeField]
	private TitleDialogStageConfirmController stageConfirmController;
	[SerializeField]
	private TitleDialogShopConfirmController shopConfirmController;
	[SerializeField]
	private TitleDialogExitConfirmController exitConfirmController;
	[SerializeField]
	private TitleDialogOtherController otherController;
	[SerializeField]
	private GameObject background;
    [SerializeField]
    private GameObject closeBtn;

    public Stage Stage { get; private set; }
	public Equipment Equipment { get; private set; }

	private GameObject[] mControllers;

	private void Awake() {
		mControllers = new GameObject[] {
			stageConfirmController.gameObject,
			shopConfirmController.gameObject,
			exitConfirmController.gameObject,
			otherController.gameObject
		};

		// The child list is built before the object turns itself off, so the dialog starts hidden
		// until one of Title's Show methods activates it.
		gameObject.SetActive(false);
	}

	public void SetDialogType(DialogType dialogType) {
		mDialogType = dialogType;
		// Only the two types that share the other view are forwarded, so that view can pick its
		// message sprite.
		if (mDialogType == DialogType.StageReject || mDialogType == DialogType.Tweet) {
			otherController.SetDialogType(dialogType);
		}
	}

	/// <summary>
	/// ダイアログに表示する情報を設定します
	/// </summary>
	/// <param name="stage">ダイアログに表示する情報</param>
	public void SetStage(Stage stage) {
		Stage = stage;
	}

	/// <summary>
	/// ダイアログに表示する情報を設定します
	/// </summary>
	/// <param name="equipment">ダイアログに表示する情報</param>
	public void SetEquipment(Equipment equipment) {
		Equipment = equipment;
	}

	private void OnEnable() {
		switch (mDialogType) {
		case DialogType.StageConfirm:
			SetActive(stageConfirmController);
			break;
		case DialogType.StageReject:
			SetActive(otherController);
			break;
		case DialogType.ShopConfirm:
			SetActive(shopConfirmController);
			break;
		case DialogType.Tweet:
			SetActive(otherController);
			break;
		case DialogType.Exit:
			SetActive(exitConfirmController);
			break;
		}
	}

	/// <summary>
	/// Every child is toggled, so the view from the previous type is switched off. The background
	/// and close button are hidden only for the exit view.
	/// </summary>
	private void SetActive(MonoBehaviour active) {
		foreach (GameObject i in mControllers) {
			i.SetActive(i == active.gameObject);
		}
		background.SetActive(active != exitConfirmController);
        closeBtn.SetActive(active != exitConfirmController);
	}

    /// <summary>
    /// Input and the banner are restored before the dialog is hidden.
    /// </summary>
    public void OnPressCloseBtn() {
        // タイトルの操作情報を全て有効にする
        Title.Instance.EnableUI();

        // ゲーム全体のバナー(広告)表示
        IMobile.ShowBanner(IMobileSdkAdsUnityPlugin.AdAlignPosition.Center, IMobileSdkAdsUnityPlugin.AdValignPosition.Bottom);

        gameObject.SetActive(false);
    }
}
