/*
 * Starts Battle's potion pickup effect, plays the item sound and destroys the pickup. It finishes
 * when Battle's callback runs.
 */
using UnityEngine;

public class GettingPotionEffect : Effect {

	private bool finished;

	public GettingPotionEffect(GameObject potion) {
		Battle.Instance.PlayGettingPotionEffect(potion.transform.position, () => {
			finished = true;
		});
		SoundFXManager.Play("Item");

		Destroy(potion);
	}
	
	public override bool IsFinished() {
		return finished;
	}
}
