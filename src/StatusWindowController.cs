/*
 * Fills the status labels and experience gauge from GameData each time the window is enabled. It
 * also starts a coroutine that makes the player model attack at random intervals.
 */
using UnityEngine;
using System.Collections;

public class StatusWindowController : MonoBehaviour {
    [SerializeField] UILabel HPLabel;
    [SerializeField] UILabel attackLabel;
    [SerializeField] UILabel weaponLabel;
    [SerializeField] UILabel defenseLabel;
    [SerializeField] UILabel shieldLabel;
    [SerializeField] UILabel levelLabel;
    [SerializeField] UILabel experienceLabel;
    [SerializeField] UI2DSprite experienceGauge;
	[SerializeField] JALTATOR.Player player;

    void OnEnable() {
        HPLabel.text = GameData.Instance.playerStatus.MaxHP.ToString();
        attackLabel.text = GameData.Instance.playerStatus.Attack.ToString();
        defenseLabel.text = GameData.Instance.playerStatus.Defense.ToString();
        weaponLabel.text = GameData.Instance.playerStatus.weapon.DisplayName;
        shieldLabel.text = GameData.Instance.playerStatus.shield.DisplayName;
        levelLabel.text = GameData.Instance.playerStatus.level.ToString();
        experienceLabel.text = GameData.Instance.playerStatus.ExperienceToNextLevel().ToString();

        Vector3 scale = experienceGauge.transform.localScale;

		scale.x = GameData.Instance.playerStatus.ExperienceToNextLevelProgress ();
				
		experienceGauge.transform.localScale = scale;

		// A new loop starts on each enable. Unity stops coroutines when the object is deactivated,
		// so the loops do not stack when the menu switches windows.
		StartCoroutine (ProcessPlayerDemo ());
    }

	IEnumerator ProcessPlayerDemo(){
		while (true) {
			// Waits between 3 and 6 seconds, then plays motion 1 to 5, because the int Range
			// excludes its upper bound.
			yield return new WaitForSeconds (Random.Range (0f, 3f) + 3f);	
			player.PlayAttackMotion( Random.Range(0,5) + 1, null );
		}
	}

	public void ShowPlayer () {
		player.gameObject.SetActive (true);
	}

	public void HidePlayer () {
		player.gameObject.SetActive (false);
	}
}
