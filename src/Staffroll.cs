/*
 * Starts a staff roll once the renderer has been visible for more than 10 seconds, moving the
 * staffroll object up to local y 2000 over 20 seconds. When the renderer becomes invisible, it
 * stops the tween and restores the start position captured in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Staffroll : MonoBehaviour {
	private float mWaitingTime = 0;
	private bool mIsActive = false;
	private bool mIsShow = false;
	private Vector3 mStartPosition;
	[SerializeField] GameObject staffroll;

	private void Awake()
	{
		mStartPosition = staffroll.transform.localPosition;
	}

	void OnBecameVisible() {
		print ("OnBecameVisible");
		mIsActive = true;
	}

	void OnBecameInvisible() {
		print ("OnBecameInvisible");
		if (mIsShow){
			iTween.Stop(staffroll);
			staffroll.transform.localPosition = mStartPosition;
			mIsShow = false;
		}
		mIsActive = false;
		mWaitingTime = 0;
	}

	// Update is called once per frame
	void Update () {
		if (mIsActive){
			mWaitingTime += Time.deltaTime;
			if (mWaitingTime > 10){
				if (!mIsShow){
					iTween.MoveTo(staffroll, iTween.Hash ("y", 2000, "time", 20 , "islocal", true,"easetype", iTween.EaseType.linear)); //iTween利用
					mIsShow = true;
				}
			}
		}else{
			mWaitingTime = 0;
		}
	}
}
