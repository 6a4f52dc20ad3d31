// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, the base of scripts: coroutines and timed calls.
using System;
using System.Collections;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		// Runs to its first yield at once, as Unity does; refused on an inactive object.
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine(this, routine);
			if (!gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				c.done = true;
				return c;
			}
			EngineLoop.coroutines.Add(c);
			c.Resume();
			return c;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in EngineLoop.coroutines) if (ReferenceEquals(c.owner, this)) c.done = true; }

		public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			EngineLoop.invokes.Add(new EngineLoop.Timer { owner = this, method = methodName, due = Time.time + time, rate = repeatRate, frame = Time.frameCount });
		}
		public void CancelInvoke() { EngineLoop.invokes.RemoveAll(t => ReferenceEquals(t.owner, this)); }
		public bool IsInvoking() { return EngineLoop.invokes.Exists(t => ReferenceEquals(t.owner, this)); }

		public static void print(object message) { Debug.Log(message); }
	}
}
