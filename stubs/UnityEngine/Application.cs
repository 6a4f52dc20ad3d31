// Stand-in for the Unity engine (UnityEngine): Application; Quit ends the host's loop.
namespace UnityEngine {
	public static class Application {
		public static void Quit() { EngineLoop.QuitRequested = true; }
	}
}
