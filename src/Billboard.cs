/*
 * Copies a camera's rotation onto this object after Update each frame, so the object stays
 * parallel to the view. It uses targetCamera, or Camera.main when none is set.
 */
using UnityEngine;

public class Billboard : MonoBehaviour {
    [SerializeField]
    private Camera targetCamera;

    private Camera mCurrentCamera;

    private void LateUpdate () {
        if (mCurrentCamera == null) {
            if (targetCamera == null) {
                mCurrentCamera = Camera.main;
            } else {
                mCurrentCamera = targetCamera;
            }
        }

        if ( mCurrentCamera != null ) {
            transform.rotation = mCurrentCamera.transform.rotation;
        }
    }
}
