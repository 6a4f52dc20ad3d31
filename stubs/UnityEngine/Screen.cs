// Stand-in for the Unity engine (UnityEngine): Screen, a portrait 720x1280 display unless the host sets another.
namespace UnityEngine {
	public static class Screen {
		public static int width { get; private set; } = 720;
		public static int height { get; private set; } = 1280;

		public static void SetResolution(int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
		}
	}
}
