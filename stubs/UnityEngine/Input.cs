// Stand-in for the Unity engine (UnityEngine): Input, fed by the host between frames (mouse button 0 and a few keys; no touches).
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, LeftArrow, Z }

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public static class Input {
		static bool fed, held, wasHeld;
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; private set; }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }

		public static void SetMouse(bool pressed, Vector3 position) {
			fed = pressed;
			mousePosition = position;
		}

		public static void SetKey(KeyCode key, bool pressed) {
			if (pressed) keys.Add(key); else keys.Remove(key);
		}

		// At the start of each frame: the button state the host fed becomes this frame's.
		internal static void NextFrame() {
			wasHeld = held;
			held = fed;
		}

		internal static void Reset() {
			fed = held = wasHeld = false;
			mousePosition = Vector3.zero;
			keys.Clear();
		}
	}
}
