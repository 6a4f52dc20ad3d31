/*
 * Full-screen fade used around title transitions. WipeIn creates the wipe from a resource the
 * first time, fades the blind's alpha from 0 to 1 over half a second with camera UI disabled, and
 * then runs its callback. WipeOut fades back to 0, runs its callback, re-enables UI and
 * deactivates the object. IsExist tells callers whether a wipe is up, which they use to ignore
 * taps or to decide whether to fade out. WipeOut uses Instance as created by an earlier WipeIn.
 */
using UnityEngine;

public class TitleWipe : MonoBehaviour {
	public static TitleWipe Instance {get; private set;}
	private const float WipeTime = 0.5f;

	public delegate void OnFinishedWipeIn();
	public delegate void OnFinishedWipeOut();

	private OnFinishedWipeIn mOnFinishedWipeIn;
	private OnFinishedWipeOut mOnFinishedWipeOut;

	//<param name='onFinishedWipeIn'>Wipe-In後の何らかの処理を記載する場合は引数に突っ込むとそれがWipe-In後に実行される</param>
	public static void WipeIn(OnFinishedWipeIn onFinishedWipeIn = null) {
		if (Instance == null) {
            var obj = (GameObject)Instantiate(Resources.Load<GameObject>("Wipe/TitleWipe"));
            Instance = obj.GetComponent<TitleWipe>();
		}

		// Only one callback is kept, so a second WipeIn before the first completes replaces it.
		Instance.mOnFinishedWipeIn = onFinishedWipeIn;
		Instance.gameObject.SetActive(true);
		Instance.WipeInAnimation();
	}

	//<param name='onFinishedWipeOut'>Wipe-Out後に実行したい何らかの処理があれば記載するとWipe-Out後に実行される</param>
    public static void WipeOut(OnFinishedWipeOut onFinishedWipeOut = null) {
        Instance.mOnFinishedWipeOut = onFinishedWipeOut;
        Instance.WipeOutAnimation();
	}

	/// <summary>
	///ワイプ中はタップ不可にする為、判定状態を持たせる
	/// </summary>
	public static bool IsExist() {
        // This stays true from WipeIn until OnCompleteWipeOut deactivates the object.
        return Instance != null && Instance.gameObject.activeSelf;
	}

    [SerializeField]
    private GameObject blind;
    
	private void  Awake() {
		// The blind starts transparent, so the first fade-in begins from clear.
		SetAlpha(0);
	}

	private void SetAlpha(float alpha) {
		Color color = (blind.renderer as SpriteRenderer).color;
		(blind.renderer as SpriteRenderer).color = new Color (color.r, color.g, color.b, alpha);
	}

	private void  WipeInAnimation() {
        // 背景ワイプを黒くする
		UIDisable.DisableUI(GetUICamera());
		// Any running tween on this object is stopped so that a new fade-in does not compete with
		// an earlier one.
		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 0,
			"to", 1,
			"time", WipeTime,
			"onupdate", "SetAlpha",
			"oncomplete", "OnCompleteWipeIn",
            "oncompletetarget", gameObject,
            "easetype", iTween.EaseType.linear
		));
	}

	private void OnCompleteWipeIn() {
		if (mOnFinishedWipeIn != null) {
			mOnFinishedWipeIn();
		}
	}

	private void WipeOutAnimation() {
        // 背景ワイプを透明にする
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", 1,
			"to", 0,
			"time", WipeTime,
			"onupdate", "SetAlpha",
			"oncomplete", "OnCompleteWipeOut",
            "oncompletetarget", gameObject,
			"easetype", iTween.EaseType.linear
		));
	}

	private void OnCompleteWipeOut() {
		// Wipe-Outが完了した後に、なにか行いたいことが判定状態で管理されている
		if(mOnFinishedWipeOut != null){
			//実行出来るメソッド(機能)を実行する
			mOnFinishedWipeOut();
		}

        // UI is re-enabled after the callback and before deactivation, which pairs with the
        // DisableUI call in WipeInAnimation.
        UIDisable.EnableUI(GetUICamera());
		gameObject.SetActive(false);
	}

	private UICamera GetUICamera() {
		// Returns null when there is no main camera.
		if (Camera.main != null) {
			return Camera.main.GetComponent<UICamera>();
		}
		return null;
	}
}
