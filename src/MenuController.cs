/*
 * Keeps exactly one of three child windows (stage select, shop or status) active and reports which
 * one is showing. Awake selects stage select and then deactivates the whole menu, so the menu
 * starts hidden. Each later enable shows the top banner ad.
 */
using UnityEngine;

public class MenuController : MonoBehaviour {
    [SerializeField] StageSelectController stageSelect;
    [SerializeField] GameObject shopObject;
    [SerializeField] StatusWindowController status;
	[SerializeField] GameObject headerObject;
	[SerializeField] GameObject footerObject;

    void Awake() {
        SwitchToStageSelect();
        gameObject.SetActive(false);
    }
	void OnEnable(){
		IMobile.ShowBanner (IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER, IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
	}

    public void SwitchToStageSelect() {
        stageSelect.gameObject.SetActive(true);
        shopObject.SetActive(false);
        status.gameObject.SetActive(false);
    }

    public void SwitchToShop() {
        stageSelect.gameObject.SetActive(false);
        shopObject.SetActive(true);
        status.gameObject.SetActive(false);
    }

    public void SwitchToStatus() {
        stageSelect.gameObject.SetActive(false);
        shopObject.SetActive(false);
        status.gameObject.SetActive(true);
    }

    public bool IsStageSelectWindow {
        get {
            // activeInHierarchy is false while the menu itself is inactive, so all three checks
            // report false in that state.
            return stageSelect.gameObject.activeInHierarchy;
        }
    }

    public bool IsShopWindow {
        get {
            return shopObject.activeInHierarchy;
        }
    }

    public bool IsStatusWindow {
        get {
            return status.gameObject.activeInHierarchy;
        }
    }

    public void OnCompleteTweet() {
        // Saves only when the daily charge from tweeting actually took place.
        if(GameData.Instance.stamina.ChargeOnceDaily()) {
            SaveData.Save(GameData.Instance);
        }
    }
}
