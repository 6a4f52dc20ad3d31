// Stand-in for the Unity engine (UnityEngine): coroutines and what they yield (null, WaitForSeconds, Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		readonly List<Coroutine> waiters = new List<Coroutine>();
		internal bool done;
		object wait;
		float due;
		int frame;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		// A yielded value waits one frame at least; a WaitForSeconds until its time; a Coroutine until it ends.
		internal bool Due {
			get {
				if (Time.frameCount <= frame) return false;
				if (wait is WaitForSeconds) return Time.time + 1e-4f >= due;
				return !(wait is Coroutine c) || c.done;
			}
		}

		internal void Resume() {
			if (done) return;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
			try {
				if (!routine.MoveNext()) { Finish(); return; }
			} catch (Exception e) {
				EngineLoop.LogException(e);
				Finish();
				return;
			}
			wait = routine.Current;
			frame = Time.frameCount;
			if (wait is WaitForSeconds w) due = Time.time + w.seconds;
			if (wait is Coroutine c && !c.done) c.waiters.Add(this);
		}

		// The waiting coroutines go on in the same frame, as Unity's do.
		void Finish() {
			done = true;
			foreach (Coroutine w in waiters) if (w.wait == this) w.Resume();
		}
	}
}
