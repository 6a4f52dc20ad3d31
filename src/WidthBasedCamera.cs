/*
 * Multiplies the orthographic size by (9/16)·(height/width). This is 1 on a 1080×1920 portrait
 * screen and larger on narrower screens, so the visible width stays fixed.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class WidthBasedCamera : MonoBehaviour {
	private void Awake() {
		camera.orthographicSize *= 9f * Screen.height / Screen.width / 16f;
	}
}
