using UnityEngine;

/// <summary>
/// トップ
/// </summary>
public class TopController : MonoBehaviour {

	/// <summary>
	/// click to start演出オブジェクト
	/// </summary>
	[SerializeField]
	private GameObject tapStart;

	/// <summary>
	/// ロゴアニメ
	/// </summary>
	[SerializeField]
	private Animator topLogo;

	/// <summary>
    /// タップしてゲームスタート
	/// </summary>
	public void OnPressTapStart() {
		// ワイプ中は処理を受け付けない
		if (TitleWipe.IsExist()) {
			// A tap is ignored while a wipe runs, so no second wipe starts.
			return;
		}

		// メニューに推移する
		TitleWipe.WipeIn(delegate() {
			// The menu replaces the top page only once the screen is fully covered.
			Title.Instance.SwitchToMenu();
		});
	}

    /// <summary>
    /// 達成度表示
    /// </summary>
	public void OnPressAchievement() {
		GameSocial.Instance.ShowAchievement(delegate(bool success){
			// The navigation bar is hidden again whether or not the screen opened.
			HideNavigationBar.Instance.Execute();
		});
	}

    /// <summary>
    /// リーダーボード表示
    /// </summary>
	public void OnPressLeaderboard() {
		GameSocial.Instance.ShowLeaderBoard(delegate(bool success) {
			HideNavigationBar.Instance.Execute();
		});
	}

	/// <summary>
	/// ヘルプ表示
	/// </summary>
	public void OnPressHelp() {
		Title.Instance.ShowHelp();
	}

	/// <summary>
	/// 終了ダイアログを表示する
	/// </summary>
	public void OnPressCloseBtn() {
		if (TitleWipe.IsExist()) {
			// The exit dialog cannot open during a wipe.
			return;
		}
		Title.Instance.ShowExitDialog();
	}

	private void OnEnable() {
		// The tap-to-start fade restarts each time the top page is shown. tapStart must carry a
		// TweenAlpha.
		var tween = tapStart.GetComponent<TweenAlpha>();
		tween.ResetToBeginning();
		tween.enabled = true;

		topLogo.Play("Show");
	}
}
