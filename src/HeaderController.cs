/*
 * Refreshes the header every frame from GameData: level, money, total stars, experience gauge
 * width, stamina lamps and the countdown to the next stamina charge.
 */
using UnityEngine;

public class HeaderController : MonoBehaviour {
	[SerializeField] UILabel levelLabel;
	[SerializeField] UILabel moneyLabel;
	[SerializeField] UILabel staminaChargeLabel;
	[SerializeField] UI2DSprite experienceGauge;
	[SerializeField] UI2DSprite[] staminaLamps;
	[SerializeField] Sprite positiveStaminaSprite;
	[SerializeField] Sprite negativeStaminaSprite;
	[SerializeField] UILabel starCountLabel;

	void Update() {
		levelLabel.text = GameData.Instance.playerStatus.level.ToString();
		moneyLabel.text = GameData.Instance.money.ToString();

		// Full stamina shows 0:00 instead of a countdown.
		if(GameData.Instance.stamina.Value == Stamina.max) {
			staminaChargeLabel.text = "0:00";
		} else {
			int remainingSeconds = GameData.Instance.stamina.WillChargeAfter();
			int minutes = remainingSeconds / 60;
			// For example, 125 seconds remaining shows as 2:05, because the seconds are padded to
			// two digits.
			int seconds = remainingSeconds % 60;
			staminaChargeLabel.text = minutes.ToString() + ":" + seconds.ToString("D2");
		}

		Vector3 scale = experienceGauge.transform.localScale;
		
		// The progress value is written straight into the gauge's x scale, so the sprite stretches
		// with it.
		scale.x = GameData.Instance.playerStatus.ExperienceToNextLevelProgress ();
			
		experienceGauge.transform.localScale = scale;
		
		starCountLabel.text = GameData.Instance.ComputeTotalStarCount().ToString();

		for(int i = 0; i < staminaLamps.Length; i ++) {
			// Lamp i is lit while stamina is greater than i. With stamina 3, lamps 0 to 2 show the
			// positive sprite and the rest show the negative one.
			if(GameData.Instance.stamina.Value > i) { // 大小はUI2DSpriteでの実装なので注意
				staminaLamps[i].sprite2D = positiveStaminaSprite;
			} else {
				staminaLamps[i].sprite2D = negativeStaminaSprite;
			}
		}

	}

	public void OnPressTweetBtn() {
		Title.Instance.ShowTweetDialog ();
	
	}
	
}
