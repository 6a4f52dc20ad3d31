// Stand-in for the Unity engine (UnityEngine): Animator playing host-given clips (name, length, events); no blending,
// no looping. The first clip added is the default state, played whenever the animator becomes enabled.
using System.Collections.Generic;

namespace UnityEngine {
	public sealed class AnimationEvent {
		public float time;
		public string functionName;
		public object argument;

		public AnimationEvent(float time, string functionName, object argument = null) {
			this.time = time;
			this.functionName = functionName;
			this.argument = argument;
		}
	}

	public class Animator : Behaviour {
		sealed class Clip {
			public string name;
			public float length;
			public AnimationEvent[] events;
		}

		List<Clip> clips = new List<Clip>();
		Clip current;
		float clipTime, firedUpTo;
		int version;

		public string CurrentClip { get { return current == null ? null : current.name; } }

		public void AddClip(string name, float length, params AnimationEvent[] events) {
			clips.RemoveAll(c => c.name == name);
			var sorted = (AnimationEvent[])events.Clone();
			System.Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
			clips.Add(new Clip { name = name, length = length, events = sorted });
		}

		public void Play(string stateName) {
			Clip c = clips.Find(x => x.name == stateName);
			if (c != null) Begin(c);
		}

		public void SetTrigger(string name) { Play(name); }

		void Begin(Clip c) {
			current = c;
			version++;
			clipTime = 0;
			firedUpTo = -1;
		}

		void OnEnable() {
			if (current == null && clips.Count > 0) Begin(clips[0]);
		}

		void OnDisable() { current = null; }

		// Each frame: the clip advances and its events now due are sent, until an event starts another clip.
		internal void Advance(float dt) {
			Clip c = current;
			if (c == null) return;
			int v = version;
			float from = firedUpTo;
			clipTime = System.Math.Min(clipTime + dt, c.length);
			firedUpTo = clipTime + 1e-4f;
			foreach (AnimationEvent e in c.events) {
				if (version != v || destroyed) return;
				if (e.time > from && e.time <= firedUpTo) gameObject.SendMessage(e.functionName, e.argument);
			}
		}
	}
}
