// Stand-in for the Unity engine (UnityEngine): Time, a simulated clock advanced by EngineLoop.Step.
namespace UnityEngine {
	public static class Time {
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get; internal set; }
	}
}
