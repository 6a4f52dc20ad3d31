/*
 * Moves the key to the goal over 0.3 seconds. It then triggers the goal's Unlock animation, sound
 * and a short vibration, and destroys the key before reporting finished.
 */
using UnityEngine;
using System.Collections;

public class GettingKeyEffect : Effect {

	private bool finished;
	
	public GettingKeyEffect(GameObject key) {
		Battle.Instance.StartCoroutine(Process(key));
	}
	
	public override bool IsFinished() {
		return finished;
	}
	
	IEnumerator Process(GameObject key) {
        iTween.MoveTo(key, Battle.Instance.GoalObject.transform.position, 0.3f);
		yield return new WaitForSeconds(0.3f);
		
        Battle.Instance.GoalObject.GetComponent<Animator>().SetTrigger("Unlock");
        SoundFXManager.Play("Unlock");
        HandheldUtil.vibrate(100);
        Destroy(key);

		finished = true;
	}
}
