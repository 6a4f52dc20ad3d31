/*
 * Footer buttons switch the parent MenuController between the stage select, shop and status
 * windows behind a SwitchingWipe, or go back to the top screen through TitleWipe. A switch button
 * does nothing when its window is already active. In each wipe, the first delegate hides the
 * banner and swaps the window. The second delegate shows the banner again at top center and then
 * an interstitial.
 */
using UnityEngine;

public class FooterController : MonoBehaviour {
    MenuController menu;

    void Start() {
        menu = GetComponentInParent<MenuController>();
    }
    
    public void OnPressStageSelectButton() {
		if( !menu.IsStageSelectWindow ) {

			SwitchingWipe.Instance.Wipe(delegate
			{
				//広告を切り替える
				IMobile.HideBanner();
				menu.SwitchToStageSelect();
				return true;

			},delegate
			{
				IMobile.ShowBanner (IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
				// インタースティシャル広告を表示する
				IMobile.ShowInterstitial();
			});
		}
    }

    public void OnPressShopButton() {
        if(!menu.IsShopWindow) {

			SwitchingWipe.Instance.Wipe(delegate
			                            {
				//広告を切り替える
				IMobile.HideBanner();
				menu.SwitchToShop();
				return true;
			},delegate
               {
				IMobile.ShowBanner (IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
				// インタースティシャル広告を表示する
				IMobile.ShowInterstitial();
			});
        }
    }

    public void OnPressStatusButton() {
        if(!menu.IsStatusWindow) {
			SwitchingWipe.Instance.Wipe(delegate
			                            {
				//広告を切り替える
				IMobile.HideBanner();
				menu.SwitchToStatus();
				return true;
			},delegate
			{
				IMobile.ShowBanner (IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
				// インタースティシャル広告を表示する
				IMobile.ShowInterstitial();
			});
        }
    }

	public void OnPressTopButton()
	{
		// 遷移中は無効にする
		if( TitleWipe.IsExist() || BattleWipe.IsExist() )
		{
			return;	
		}

		// トップ画面に遷移する
		IMobile.HideBanner();
		// The banner is hidden before the wipe and is not shown again here. The switch to the top
		// screen runs inside the wipe callback.
		TitleWipe.WipeIn( delegate
		                 {
			Title.Instance.SwitchToTop();
		});
	}

}
