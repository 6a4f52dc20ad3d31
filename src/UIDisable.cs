using UnityEngine;

/// <summary>
/// Locks taps while a dialog or wipe is up: a whole UICamera, or the colliders under one object.
/// </summary>
public static class UIDisable {
	public static void DisableUI(UICamera uiCamera) {
		SetEnabled(uiCamera, false);
	}

	public static void EnableUI(UICamera uiCamera) {
		SetEnabled(uiCamera, true);
	}

	public static void DisableUI(GameObject root) {
		SetEnabled(root, false);
	}

	public static void EnableUI(GameObject root) {
		SetEnabled(root, true);
	}

	private static void SetEnabled(UICamera uiCamera, bool enabled) {
		// TitleWipe passes null when there is no main camera.
		if (uiCamera != null) {
			uiCamera.enabled = enabled;
		}
	}

	private static void SetEnabled(GameObject root, bool enabled) {
		foreach (Collider collider in root.GetComponentsInChildren<Collider>(true)) {
			collider.enabled = enabled;
		}
	}
}
