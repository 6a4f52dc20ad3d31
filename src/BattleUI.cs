/*
 * Drives the battle HUD from player and battle state. Initialize must run first: it empties the HP
 * gauge and resets its cache. Each Refresh then updates the charge gauge, the labels and the HP
 * bar, and tweens the bar only when the HP ratio changes. PlayGettingHealItemEffect flies a marker
 * from a screen point to the potion counter.
 */
using UnityEngine;
using JALTATOR;
using System;
using System.Collections;

public class BattleUI : MonoBehaviour {

    #region SerializeFields
    [SerializeField]
	private ChargeGaugeController chargeGaugeController;
    
    [SerializeField]
    private UILabel hpLabel;
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private UILabel potionCountLabel;
    [SerializeField]
    private UI2DSprite HPGauge;
    [SerializeField]
    private UILabel floorLabel;
    [SerializeField]
    private UILabel moneyLabel;
    #endregion

    private float playerHPCache;

    [SerializeField]
    private GameObject healItemEffectObject;

    public void Initialize() {
        // -1 lies outside the 0 to 1 ratio range, so the first Refresh always tweens the bar and
        // never plays the recovery sound.
        playerHPCache = -1;
        HPGauge.gameObject.transform.localScale = new Vector3(0, HPGauge.transform.localScale.y, HPGauge.transform.localScale.z);
        healItemEffectObject.SetActive(false);
    }

    public void Refresh(Player player, int money, int currentFloor, int floorCount) {
        chargeGaugeController.Set(player.ChargeLevel);

        // For 30 HP of 120 the ratio is 0.25, and that becomes the gauge's x scale over one
        // second.
        float ratio = Mathf.Clamp01((float)player.HP / (float)player.MaxHP);
        if(ratio != playerHPCache) {
            if(ratio > playerHPCache && playerHPCache != -1) {
                SoundFXManager.Play("Hp");
            }
            playerHPCache = ratio;
            iTween.ScaleTo(HPGauge.gameObject,iTween.Hash(
				"scale", new Vector3(ratio, HPGauge.transform.localScale.y, HPGauge.transform.localScale.z),
				"islocal", true,
				"time", 1f));
        }
		
        potionCountLabel.text = GameData.Instance.potionCount.ToString();
		
        // HP below zero shows as 0, so -5 of 100 reads "0 / 100".
        hpLabel.text = Mathf.Max(0, player.HP).ToString() + " / " + player.MaxHP.ToString();
        levelLabel.text = GameData.Instance.playerStatus.level.ToString();
        moneyLabel.text = money.ToString();

        floorLabel.text = currentFloor.ToString() + "/" + floorCount.ToString() + "階";

    }

    public void PlayGettingHealItemEffect(Vector3 screenPos, Action callback) {
        StartCoroutine(ProcessGettingHealItemEffect(screenPos, callback));
    }

    IEnumerator ProcessGettingHealItemEffect(Vector3 screenPos, Action callback) {
        Vector3 pos = UICamera.currentCamera.ScreenToWorldPoint(screenPos);

        healItemEffectObject.SetActive(true);
        healItemEffectObject.transform.position = pos;
        iTween.MoveTo(healItemEffectObject, potionCountLabel.transform.position, 0.8f);

        yield return new WaitForSeconds(0.5f);

        // The callback fires at 0.5 seconds, before the 0.8-second move ends, and the marker is
        // hidden at 1.0 second.
        callback();

        yield return new WaitForSeconds(0.5f);

        healItemEffectObject.SetActive(false);
    }
}
