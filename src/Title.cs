/*
 * Runs the title scene's screens. It switches between the top screen and the menu, opens the one
 * shared dialog in a chosen mode, and handles purchases and the move to battle. Each Show method
 * hides the banner ad, sets up the dialog before turning it on (the dialog picks its child view
 * when it is enabled), and then disables the UI underneath. EnableUI is the matching step that
 * runs when a dialog or the battle wipe finishes. Other scripts reach this class through the
 * static Instance, which is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using GameKit;

//<summary>
//Titleシーンを管理するクラス
//</summary>
public class Title : MonoBehaviour {
	private static Title mInstance;
	public static Title Instance { get; private set; }

	// トップ
	[SerializeField]
	private GameObject topObject;

	// トップメニュー
	[SerializeField]
	private MenuController menu;

	// ダイアログ
	[SerializeField]
	private TitleDialogController dialog;

	// ショップ
	[SerializeField]
	private ShopController shop;

	[SerializeField]
	private HelpController help;

	//スタッフロールボタン
	[SerializeField]
	private GameObject staffrollTrigger;

	private void Awake() {
		// Dialog and top-screen scripts call back into the scene through this property, so it only
		// refers to a live object between Awake and OnDestroy.
		Instance = this;
	}

	private void OnDestroy() {
		Instance = null;
	}

	private void Start() {
		//トップ画面から開始
		SwitchToTop();
	}

	/// <summary>
	/// トップ画面に切り替える
	/// </summary>
	public void SwitchToTop() {
		IMobile.HideBanner();
		topObject.SetActive(true);
		menu.gameObject.SetActive(false);

		// If a title wipe is still covering the screen, it fades out with no follow-up action,
		// because the top screen shows no banner.
		if (TitleWipe.IsExist()) {
			TitleWipe.WipeOut(null);
		}
	}

	public void SwitchToMenu() {
		topObject.SetActive(false);
		menu.gameObject.SetActive(true);

		// When a wipe is covering the screen, the banner and interstitial wait until it has faded
		// out. Otherwise they are shown at once.
		if (TitleWipe.IsExist()) {
            TitleWipe.WipeOut(delegate() {
                    // メニューのバナー(広告)表示
                    IMobile.ShowBanner(IMobileSdkAdsUnityPlugin.AdAlignPosition.Center, IMobileSdkAdsUnityPlugin.AdValignPosition.Bottom);
					// ゲーム開始時にインタースティシャル広告を再生する
					IMobile.ShowInterstitial();
            });
        } else {
            // メニューのバナー(広告)表示
            IMobile.ShowBanner(IMobileSdkAdsUnityPlugin.AdAlignPosition.Center, IMobileSdkAdsUnityPlugin.AdValignPosition.Bottom);
			// ゲーム開始時にインタースティシャル広告を再生する
			IMobile.ShowInterstitial();
        }
	}

	public void ShowStageDialog(Stage stage) {
		IMobile.HideBanner();
		// The stage is stored before the dialog is turned on because the stage confirm view reads
		// parent.Stage in its OnEnable. A stamina of 0 or less selects the reject dialog.
		dialog.SetStage(stage);

		//ステージ選択回数が残っている
		if (GameData.Instance.stamina.Value > 0) {
			//ステージ選択確認ダイアログを表示
			dialog.SetDialogType(TitleDialogController.DialogType.StageConfirm);
			dialog.gameObject.SetActive(true);
		} else {
			//ステージ選択却下ダイアログを表示
			dialog.SetDialogType(TitleDialogController.DialogType.StageReject);
			dialog.gameObject.SetActive(true);
		}

		// Called after the dialog opens so that input is blocked on whichever of the top screen or
		// the menu is active, leaving only the dialog tappable.
		DisableUI();
	}

	//<param name='equipment'>機</param>
	public void ShowShopDialog(Equipment equipment) {
		IMobile.HideBanner();
		dialog.SetEquipment(equipment);
		dialog.SetDialogType(TitleDialogController.DialogType.ShopConfirm);
		dialog.gameObject.SetActive(true);

		DisableUI();
	}

	/// <summary>
    /// ツイートダイアログの表示
	/// </summary>
	public void ShowTweetDialog() {
		IMobile.HideBanner();
		dialog.SetDialogType(TitleDialogController.DialogType.Tweet);
		dialog.gameObject.SetActive(true);

        DisableUI();
	}

	/// <summary>
	/// 終了ダイアログの表示
	/// </summary>
	public void ShowExitDialog() {
		IMobile.HideBanner();
		dialog.SetDialogType(TitleDialogController.DialogType.Exit);
		dialog.gameObject.SetActive(true);
		// The exit dialog also hides the top screen. Later, EnableUI turns it back on when the
		// menu is not active.
		topObject.SetActive(false);

        DisableUI();
	}

	/// <summary>
	/// ヘルプダイアログの表示
	/// </summary>
	public void ShowHelp() {
		IMobile.HideBanner();
		// The staff roll trigger stays hidden while help is open. EnableUI turns it back on.
		staffrollTrigger.SetActive(false);
		help.gameObject.SetActive (true);

		DisableUI();
	}

	/// <summary>
	/// バトルシーンに遷移します
	/// </summary>
	/// <param name="stage">遷移先ステージ</param>
	public void SwitchToBattle(Stage stage) {
		// All of this runs once the battle wipe covers the screen. The title UI is restored and
		// the dialog hidden, then one stamina is spent and saved before the battle controller is
		// activated with the chosen stage.
		BattleWipe.WipeIn(delegate() {
				EnableUI();
				this.dialog.gameObject.SetActive(false);

				// ステージ選択回数を消費する
				GameData.Instance.stamina.Value--;
				SaveData.Save(GameData.Instance);

				// コントローラーに遷移させる
				var argument = new BattleArgument();
				argument.stage = stage;
				SingletonGameObject<Locator>.SharedInstance.ActivateController<BattleController>(argument);
		});
	}

	/// <summary>
	/// 購入にチャレンジする
	/// </summary>
	/// <param name='equipment'>購入する装備</param>
	public void BuyEquipment(Equipment equipment) {
		// Both money and the total star count must reach the item's requirement. For example, a
		// price of 100 with money of 100 succeeds. If the check fails, nothing is bought, but the
		// shop still refreshes and the dialog still closes.
		if (GameData.Instance.money >= equipment.price && GameData.Instance.ComputeTotalStarCount() >= equipment.starCount) {
			if (equipment.type == EquipmentType.Weapon) {
				GameData.Instance.playerStatus.weapon = equipment;
			} else {
				// Any type other than Weapon goes into the shield slot.
				GameData.Instance.playerStatus.shield = equipment;
			}
			// Money is deducted and saved only when the purchase succeeds.
			GameData.Instance.money -= equipment.price;
			SaveData.Save(GameData.Instance);
		}
		shop.Refresh();
		EnableUI();
		dialog.gameObject.SetActive(false);

        // ゲーム全体のバナー(広告)表示
        IMobile.ShowBanner(IMobileSdkAdsUnityPlugin.AdAlignPosition.Center, IMobileSdkAdsUnityPlugin.AdValignPosition.Bottom);
	}

    /// <summary>
    /// アプリ終了
    /// </summary>
    public void Exit() {
        Application.Quit();
    }

    /// <summary>
    /// 全てのUIを有効にする
    /// </summary>
    public void EnableUI() {
        // If the menu is active, it gets input back. Otherwise the top screen is turned back on if
        // needed (ShowExitDialog hides it) and then re-enabled.
        if (menu.gameObject.activeSelf) {
            UIDisable.EnableUI(menu.gameObject);
        } else {
            if (!topObject.activeSelf) {
                topObject.SetActive(true);
            }
            UIDisable.EnableUI(topObject);
        }
        staffrollTrigger.SetActive (true);
    }

    /// <summary>
    /// 全てのUIを無効にする
    /// </summary>
    public void DisableUI() {
        // Only objects that are currently active are disabled, so whichever screens are showing
        // lose input.
        if (menu.gameObject.activeSelf) {
            UIDisable.DisableUI(menu.gameObject);
        }
        if (topObject.activeSelf) {
            UIDisable.DisableUI(topObject);
        }
    }
}
