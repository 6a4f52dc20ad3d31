using UnityEngine;

/// <summary>
/// One button of a Pad: pressed by its keyboard key, or by a pointer ray hitting its collider.
/// </summary>
public class PadButton : MonoBehaviour {
	public PadKey padKey;
	public KeyCode key;

	public bool Pressed() {
		return key != KeyCode.None && Input.GetKey(key);
	}

	public bool Pressed(Ray ray, out Vector3 position) {
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit) && hit.transform == transform) {
			position = hit.point;
			return true;
		}
		position = transform.position;
		return false;
	}
}
