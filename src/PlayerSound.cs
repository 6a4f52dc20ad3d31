/*
 * Plays the sword sound when OnAttack runs, then calls the callback that Player.PlayAttackMotion
 * stored through SetCallback.
 */
using UnityEngine;

public class PlayerSound : MonoBehaviour {
	
	private System.Action mCallback;
	
	public void SetCallback(System.Action callback) {
		mCallback = callback;
	}
	
	private void Attack() {
		SoundFXManager.Play("Sword", true, false);
	}
	
	private void OnAttack(int index) {
		Attack();
		// The callback is never cleared, so it runs on every OnAttack until it is replaced.
		if (mCallback != null) {
			mCallback();
		}
	}
}
