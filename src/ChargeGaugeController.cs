/*
 * Shows every gauge sprite up to the charge level: level 2 activates indices 0 to 2.
 */
using UnityEngine;

public class ChargeGaugeController : MonoBehaviour {

	[SerializeField] private UI2DSprite[] gauges;

	public void Set(int chargeLevel) {
		for(int i = 0; i < gauges.Length; i++) {
			gauges[i].gameObject.SetActive(i <= chargeLevel);
		}
	}
}
