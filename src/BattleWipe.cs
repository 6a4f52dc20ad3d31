/*
 * Overlay shown when entering a battle, created the first time it is needed from Resources
 * "Wipe/BattleWipe". WipeIn plays the "BattleIn" music and the WipeIn state. WipeOut shows the
 * floor number, brings the frame, board and number to the front and plays WipeOut.
 * OnChangeSortingOrder moves them behind again. OnCompleteWipeOut runs the callback, starts the
 * looping "Battle" music and deactivates the object. IsExist is true only while the instance
 * exists and is active.
 */
using UnityEngine;


public class BattleWipe : MonoBehaviour {
    public static BattleWipe Instance { get; private set; }
    [SerializeField] private Sprite[] numbers;
    [SerializeField] private SpriteRenderer number;
    [SerializeField] private SpriteRenderer frame;
    [SerializeField] private SpriteRenderer board;

    public delegate void   OnFinishedWipeIn();
    public delegate void   OnFinishedWipeOut();
    private OnFinishedWipeIn  mOnFinishedWipeIn;
    private OnFinishedWipeOut mOnFinishedWipeOut;

    public static void WipeIn(OnFinishedWipeIn    onFinishedWipeIn = null) {
        if (Instance == null) {
            var obj = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Wipe/BattleWipe")) as GameObject;
            Instance = obj.GetComponent<BattleWipe>();
        }
        Instance.mOnFinishedWipeIn   = onFinishedWipeIn;
		Instance.gameObject.SetActive(true);
        Instance.WipeInAnimation();
    }

    /// <summary>
    /// Needs an earlier WipeIn, because otherwise Instance is null.
    /// </summary>
    public static void WipeOut(int floor, OnFinishedWipeOut    onFinishedWipeOut = null) {
        Instance.mOnFinishedWipeOut = onFinishedWipeOut;
        // floor indexes numbers directly, so floor 0 uses the first sprite. A floor outside the
        // array throws IndexOutOfRangeException.
        Instance.number.sprite  = Instance.numbers[floor];
		Instance.ChangeSortingOrder(true);
        Instance.WipeOutAnimation();
    }

    private void WipeInAnimation() {
		MusicManager.Play("BattleIn");
        GetComponent<Animator>().Play("WipeIn");
    }
    private void OnCompleteWipeIn() {
        if (mOnFinishedWipeIn != null) {
            mOnFinishedWipeIn();
        }
    }

    private void WipeOutAnimation() {
        GetComponent<Animator>().Play("WipeOut");
    }
    private void OnCompleteWipeOut() {
        if (mOnFinishedWipeOut != null) {
            mOnFinishedWipeOut();
        }

		MusicManager.Play("Battle", true);
		
		gameObject.SetActive(false);
    }
    
	private void OnChangeSortingOrder() {
		ChangeSortingOrder(false);
	}
	
	/// <summary>
	/// Both layouts keep frame &lt; board &lt; number, so the number always draws over the board
	/// and the board over the frame.
	/// </summary>
	private void ChangeSortingOrder(bool frontFrame) {
		if (frontFrame) {
            frame.sortingOrder 	= 10;
            board.sortingOrder 	= 11;
            number.sortingOrder 	= 12;
        } else {
            frame.sortingOrder 	= -2;
            board.sortingOrder 	= -1;
            number.sortingOrder	= 0;
        }
	}
	
	public static bool IsExist() {
        return Instance != null && Instance.gameObject.activeSelf;
	}
}
