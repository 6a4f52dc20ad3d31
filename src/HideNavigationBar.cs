/*
 * On Android, hides the navigation bar in sticky immersive mode each time focus changes while the
 * screen is wider than 3:4. Execute fetches the decor view through the Unity player's activity and
 * queues Run on the Android UI thread. Run sets the flags and then releases the view.
 */
using UnityEngine;

public class HideNavigationBar : MonoBehaviour {
    private const int systemUIFlagHideNavigation = 2;
    private const int systemUIFlagImmersiveSticky = 4096;

    public static HideNavigationBar Instance {
        get;
        private set;
    }
    
    private void Awake () {
        // The most recently woken instance becomes Instance, and OnDestroy clears it only if no
        // newer one has taken its place.
        Instance = this;
    }

    private void OnDestroy () {
        if ( Instance == this ) {
            Instance = null;
        }

        if ( mView != null ) {
            mView.Dispose ();

            mView = null;
        }
    }
    
    private AndroidJavaObject mView;

    private void OnApplicationFocus (bool hasFocus) {
        Execute ();
    }

    private const float targetAspect = 0.75f;

    public void Execute () {
        // Example: 1920×1080 gives 1080 × 0.75 = 810 < 1920, so it proceeds, while a 1080×1920
        // screen gives 1440 > 1080, so it does not.
        if ( (Screen.height * targetAspect < Screen.width) && (SystemUtil.AndroidAPILevel () >= 19) ) {
            // A non-null mView means a Run is still queued, so no second one is posted.
            if ( mView == null ) {
                var unityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
                var currentActivity = unityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
                var window = currentActivity.Call<AndroidJavaObject> ("getWindow");

                mView = window.Call<AndroidJavaObject> ("getDecorView");

                AndroidJavaRunnable runOnUIThread = new AndroidJavaRunnable (Run);

                currentActivity.Call ("runOnUiThread", runOnUIThread);

                window.Dispose ();
                currentActivity.Dispose ();
                unityPlayer.Dispose ();
            }   
        }
    }

    private delegate void RunPtr ();
    
    private void Run () {
        if (mView != null) {
            // 4096 | 2 = 4098, which sets both flags in one call.
            int visibility = systemUIFlagImmersiveSticky | systemUIFlagHideNavigation;

            mView.Call ("setSystemUiVisibility", visibility);
            mView.Dispose ();

            mView = null;
        }
    }
}
