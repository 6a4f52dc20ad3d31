/*
 * Health bar. SetValue clamps to 0 to 1 and, when the value changes, tweens the green sprite's x
 * scale to it over one second while keeping y and z.
 */
using UnityEngine;

public class Gauge : MonoBehaviour {
    [SerializeField]
    private SpriteRenderer greenGaugeSprite;
    private float mValue = 1;

    public void SetValue(float v) {
        float current = Mathf.Clamp01(v);
        // Skipping unchanged values keeps repeated refreshes from restarting the tween. mValue
        // starts at 1, so a first call at full health does nothing.
        if (mValue != current) {
            mValue = current;
            iTween.ScaleTo(greenGaugeSprite.gameObject, iTween.Hash("scale", new Vector3(current, greenGaugeSprite.transform.localScale.y, greenGaugeSprite.transform.localScale.z),
                                                                    "islocal", true,
                                                                    "time", 1.0f));
        }
    }
}
