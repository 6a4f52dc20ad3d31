/*
 * Screen transition that slides a panel in from the right to cover the view, then off to the left.
 * Wipe stores two callbacks and starts the slide-in with UI input disabled. When iTween calls
 * OnCompleteWipeIn with a first callback set, the wipe holds in Wiped while Update polls that
 * callback until it returns true; with none, it slides out at once. OnCompleteWipeOut hides the
 * canvas, restores input and runs the second callback.
 */
using UnityEngine;

public class SwitchingWipe : MonoBehaviour
{
	const float WipeTime = 0.3f;
	const float Width = 1000f;

	public delegate bool OnFinishedWipeIn();
	public delegate void OnFinishedWipeOut();

	[SerializeField]
	UICamera uiCamera;
	[SerializeField]
	GameObject panel;
	Canvas mCanvas;
	float mStartX;
	enum Status
	{
		None,
		WipeIn,
		Wiped,
		WipeOut,
	}
	Status mStatus;

	OnFinishedWipeIn mFinishedWipeIn;
	OnFinishedWipeOut mFinishedWipeOut;

	public static SwitchingWipe Instance { get; private set; }

	void Awake ()
	{
		Instance = this;
		mCanvas = GetComponent<Canvas> ();
		mCanvas.enabled = false;

		mStatus = Status.None;
		// This is the resting x. The panel moves from mStartX + Width to mStartX, then on to
		// mStartX - Width.
		mStartX = panel.transform.localPosition.x;
	}

	public void Wipe (OnFinishedWipeIn onFinishedWipeIn = null, OnFinishedWipeOut onFinishedWipeOut = null)
	{
		mFinishedWipeIn = onFinishedWipeIn;
		mFinishedWipeOut = onFinishedWipeOut;
		WipeIn();

	}


	void WipeIn()
	{
		mStatus = Status.WipeIn;
		panel.transform.localPosition = new Vector2(mStartX + Width, panel.transform.localPosition.y);
		mCanvas.enabled = true;
		UIDisable.DisableUI (uiCamera);
		iTween.MoveTo (panel, iTween.Hash ("x", mStartX, "easetype", iTween.EaseType.linear, "time", 0.15f, "islocal", true, "oncomplete", "OnCompleteWipeIn","oncompletetarget", gameObject));
		SoundFXManager.Play ("Switching");
	}

	void OnCompleteWipeIn()
	{
		if (mFinishedWipeIn != null) {
			mStatus = Status.Wiped;
		} else {
			WipeOut();
		}
	}

	void Update()
	{
		if (mStatus == Status.Wiped && mFinishedWipeIn ()) {
			WipeOut ();
		}
	}

	void WipeOut()
	{
		mStatus = Status.WipeOut;
		panel.transform.localPosition = new Vector2 (mStartX, panel.transform.localPosition.y);
		mCanvas.enabled = true;
		iTween.MoveTo (panel, iTween.Hash ("x", mStartX - Width, "easetype", iTween.EaseType.linear, "time", 0.15f, "islocal", true, "oncomplete", "OnCompleteWipeOut","oncompletetarget", gameObject));
	}

	void OnCompleteWipeOut()
	{
		mStatus = Status.None;
		mCanvas.enabled = false;
		UIDisable.EnableUI (uiCamera);
		if (mFinishedWipeOut != null) {
			mFinishedWipeOut ();
		}

	}
}
