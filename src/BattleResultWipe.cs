/*
 * Overlay for the battle-result wipe, created the first time it is needed from Resources
 * "Wipe/BattleResultWipe" and kept in the static Instance. WipeIn stores its callback, activates
 * the object, records success or failure, sets the matching message sprite, and plays the matching
 * animator state and jingle. WipeOut plays the matching exit state, using the flag from the last
 * WipeIn. OnCompleteWipeIn and OnCompleteWipeOut run the stored callbacks, and the wipe-out
 * handler then deactivates the object so the next WipeIn can reuse it.
 */
using UnityEngine;

public class BattleResultWipe : MonoBehaviour {
    public static BattleResultWipe Instance { get; private set; }

    [SerializeField] private SpriteRenderer    message;
    [SerializeField] private Sprite 		   spriteSucceeded;
    [SerializeField] private Sprite 		   spriteFailed;

    public delegate void   OnFinishedWipeIn();
    public delegate void   OnFinishedWipeOut();
    private OnFinishedWipeIn  mOnFinishedWipeIn;
    private OnFinishedWipeOut mOnFinishedWipeOut;

    public bool IsSucceeded { get; private set; }

    public static void WipeIn(OnFinishedWipeIn    onFinishedWipeIn = null,
        bool isSucceeded = true) {
        if (Instance == null) {
		    GameObject obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Wipe/BattleResultWipe")) as GameObject;
		    Instance = obj.GetComponent<BattleResultWipe>();
        }
        // Each call replaces any callback that has not run yet.
        Instance.mOnFinishedWipeIn      = onFinishedWipeIn;
		Instance.gameObject.SetActive(true);
        Instance.IsSucceeded = isSucceeded;
        Instance.WipeInAnimation();
    }

    /// <summary>
    /// Needs an earlier WipeIn, because otherwise Instance is null. It reuses that call's
    /// IsSucceeded.
    /// </summary>
    public static void WipeOut(OnFinishedWipeOut    onFinishedWipeOut = null) {
        Instance.mOnFinishedWipeOut = onFinishedWipeOut;
        Instance.WipeOutAnimation();
    }

    private void ChangeMessageSprite() {
        if (IsSucceeded) {
	        message.sprite 	= spriteSucceeded;
        } else {
	        message.sprite 	= spriteFailed;
        }
    }
    
    private void WipeInAnimation() {
        ChangeMessageSprite();
        if (IsSucceeded) {
            GetComponent<Animator>().Play("WipeIn.Succeeded");
        } else {
            GetComponent<Animator>().Play("WipeIn.Failed");
        }
        MusicManager.Play("HE_008_jingle_A", false);
    }
    private void OnCompleteWipeIn() {
        if (mOnFinishedWipeIn != null) {
            mOnFinishedWipeIn();
        }
    }
    private void WipeOutAnimation() {
        ChangeMessageSprite();
        if (IsSucceeded) {
            GetComponent<Animator>().Play("WipeOut.Succeeded");
        } else {
            GetComponent<Animator>().Play("WipeOut.Failed");
        }
    }
    private void OnCompleteWipeOut() {
        if (mOnFinishedWipeOut != null) {
            mOnFinishedWipeOut();
        }
        
        // Deactivated after the callback and not destroyed, so Instance stays set and WipeIn
        // reuses this object.
        gameObject.SetActive(false);
    }
}
