using UnityEngine;

/// <summary>
/// Samples touch or mouse button 0 at most once per frame, so every reader in one frame sees the
/// same values.
/// </summary>
public class BattleInput : MonoBehaviour {

	void Update () {
		this.Refresh();
	}

	/// <summary>
	/// Holds the frame of the last sample; a repeated call in the same frame returns the cached
	/// state.
	/// </summary>
	private int mLastFrame;
	private Vector2 mCurrentMousePosition;
	private Vector2 mStartMousePosition;
	private bool mPressing;
	private bool mDown;
	/// <summary>
	/// Gets a value indicating whether a touch 0 / left mouse button is pressed
	/// </summary>
	public bool GetMouseButton () {
		this.Refresh();
		return this.mPressing;
	}
	/// <summary>
	/// Determines if there was a less than a frame ago OnTouch 0 / left mouse button to press.
	/// </summary>
	/// <returns> TRUE, if there was Press, FALSE - if not.</returns>
	public bool GetMouseButtonDown () {
		this.Refresh();
		return this.mDown;
	}

	/// <summary>
	/// Gets the mouse position.
	/// </summary>
	/// <value>The mouse position.</value>
	public Vector3 MousePosition { get {
			this.Refresh();
			return this.mCurrentMousePosition;
		}}
	
	/// <summary>
	/// Gets the start mouse position.
	/// </summary>
	/// <value>The start mouse position.</value>
	public Vector3 StartMousePosition { get {
			this.Refresh();
			return this.mStartMousePosition;
		}}

	/// <summary>
	/// Update and every getter call this, so values are fresh whichever script asks first in a
	/// frame.
	/// </summary>
	void Refresh () {
		if(mLastFrame != Time.frameCount) {
			mLastFrame = Time.frameCount;
			// The start position is captured only on the frame the press begins and keeps that
			// value until the next press.
			if(Input.GetMouseButtonDown (0)) {
				mStartMousePosition = Input.mousePosition;
				mDown = true;
			} else {
				mDown = false;
			}
			if(Input.GetMouseButton(0)) {
				mPressing = true;
				// The current position is updated only while pressed, so after release it holds
				// the last pressed position.
				mCurrentMousePosition = Input.mousePosition;
			} else {
				mPressing = false;
			}
		}
	}
}
