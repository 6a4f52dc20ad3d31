// Stand-in for the Unity engine (UnityEngine): AudioListener, only its global volume.
namespace UnityEngine {
	public class AudioListener : Behaviour {
		public static float volume = 1;
	}
}
