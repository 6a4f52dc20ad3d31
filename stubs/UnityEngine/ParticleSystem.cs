// Stand-in for the Unity engine (UnityEngine): ParticleSystem, alive for its duration after Play.
using System;

namespace UnityEngine {
	public class ParticleSystem : Component {
		public float duration = 1f;
		public bool playOnAwake = true;
		bool playing;
		float startTime;

		// As in Unity, a system that plays on awake starts again each time its object becomes active (pooled effects).
		void OnEnable() {
			if (playOnAwake) Play();
		}

		public bool isPlaying { get { return playing && Time.time - startTime < duration; } }

		// Play and Stop act on the child systems too, as Unity's do by default.
		public void Play() {
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(false)) {
				p.playing = true;
				p.startTime = Time.time;
			}
		}

		public void Stop() {
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>(false)) p.playing = false;
		}

		public bool IsAlive(bool withChildren) {
			return withChildren ? Array.Exists(gameObject.GetComponentsInChildren<ParticleSystem>(false), p => p.isPlaying) : isPlaying;
		}
	}
}
