/*
 * Handlers for the splash logo animation. Starting it plays the "Splash" music, and finishing it
 * calls FinishAnimation on the SplashController found at the root path "/SplashController".
 */
using UnityEngine;

public class Logo : MonoBehaviour {
	public void OnFinishedAnimation() {
		transform.Find("/SplashController").GetComponent<SplashController>().FinishAnimation();
    }
    private void OnStartedAnimation() {
        MusicManager.Play("Splash");
    }
}
