// Stand-in for the Unity engine (UnityEngine): Screen, a portrait 720x1280 display.
namespace UnityEngine {
	public static class Screen {
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}
}
