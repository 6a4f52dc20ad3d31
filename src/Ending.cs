/*
 * Plays the "Show" animation. When it finishes, or when the player skips, the code wipes to the
 * title and then resets to Idle, activates TitleController and re-enables UI input.
 */
using UnityEngine;


public class Ending : MonoBehaviour {
    public void StartAnimation() {
        GetComponent<Animator>().Play("Show");
    }
    
    private void OnFinishedAnimation() {
        SwitchToTitle();
    }

    public void OnSkip() {
        SwitchToTitle();
    }
    
    private void SwitchToTitle() {
        // Runs the wipe only once, even if a skip and the end of the animation both happen.
        if (!TitleWipe.IsExist()) {
            TitleWipe.WipeIn(delegate {
                GetComponent<Animator>().Play("Idle");
            	SingletonGameObject<GameKit.Locator>.SharedInstance.ActivateController<TitleController>(null);
                UIDisable.EnableUI(Camera.main.GetComponent<UICamera>());
            });
        }
    }
}
