/*
 * Tweens a float with iTween on a new GameObject made just for this. Each value goes to the given
 * callback, and the object is destroyed when the tween is done.
 */
using System;
using UnityEngine;

public class ValueTween : MonoBehaviour {
    
    private Action<float> mOnUpdate;

    public static void Create(float from, float to, float time, Action<float> onupdate) {
        GameObject gameObject = new GameObject("ValueTween", new Type[] { typeof(ValueTween) });
        gameObject.GetComponent<ValueTween>().mOnUpdate = onupdate;
        iTween.ValueTo(gameObject, iTween.Hash(
            "from", from,
            "to", to,
            "time", time,
            "onupdate", "UpdateHandler",
            "oncomplete", "CompleteHandler"
        ));
    }

    /// <summary>
    /// iTween calls this method and CompleteHandler by the names given in Create, so renaming
    /// either breaks the tween.
    /// </summary>
    void UpdateHandler(float value) {
        mOnUpdate(value);
    }

    void CompleteHandler() {
        Destroy(this.gameObject);
    }
}
