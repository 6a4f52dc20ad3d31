// Stand-in for the Unity engine (UnityEngine): the player loop the host drives: loading, messages, frames, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class EngineLoop {
		/// <summary>
		/// Each frame advances time by this fixed step, unlike Unity, where deltaTime is the
		/// measured frame time.
		/// </summary>
		public static float TimeStep = 1f / 30;
		public static bool QuitRequested { get; set; }

		internal sealed class Timer {
			public MonoBehaviour owner;
			public string method;
			public float due, rate;
			public int frame;
		}

		internal static readonly HashSet<Object> allObjects = new HashSet<Object>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Timer> invokes = new List<Timer>();
		internal static int suspend;
		static bool loading;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		public static void BeginLoad() { loading = true; }

		// The objects made since BeginLoad become a loaded scene: Awake for all, then OnEnable.
		public static void EndLoad() {
			loading = false;
			var all = new List<Component>();
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) Collect(go, all);
			Sync(all);
		}

		// The hierarchy becomes an asset (a prefab): outside the scene, never sent anything, only cloned.
		public static void MakeAsset(GameObject go) {
			go.transform.SetParentRaw(null);
			go.asset = true;
			Sync(go);
		}

		public static void Reset() {
			foreach (Object o in allObjects) o.destroyed = true;
			allObjects.Clear();
			objects.Clear();
			components.Clear();
			pendingDestroys.Clear();
			coroutines.Clear();
			invokes.Clear();
			Resources.assets.Clear();
			Input.Reset();
			Time.time = Time.deltaTime = 0;
			Time.frameCount = 0;
			loading = QuitRequested = false;
			suspend = 0;
		}

		// One frame: Start, Update, coroutines, Invoke timers, animators, LateUpdate, visibility, destruction.
		public static void Step() {
			FlushDestroys();
			Time.frameCount++;
			Time.deltaTime = TimeStep;
			Time.time += TimeStep;
			Input.NextFrame();
			// No FixedUpdate is ever sent here, unlike Unity's loop.
			foreach (Component c in components.ToArray())
				if (c.enabledSent && !c.started && !c.destroyed) { c.started = true; Send(c, "Start"); }
			foreach (Component c in components.ToArray())
				if (c.enabledSent && c.started && !c.destroyed) Send(c, "Update");
			foreach (Coroutine co in coroutines.ToArray()) if (!co.done && co.Due) co.Resume();
			coroutines.RemoveAll(co => co.done);
			foreach (Timer t in invokes.ToArray()) {
				if (!invokes.Contains(t) || Time.frameCount <= t.frame || Time.time + 1e-4f < t.due) continue;
				if (t.rate < 0 || t.owner.destroyed) invokes.Remove(t); else t.due += Math.Max(t.rate, 1e-4f);
				// A missing method is skipped silently here, unlike Unity's Invoke, which logs an
				// error.
				if (!t.owner.destroyed) Send(t.owner, t.method);
			}
			foreach (Component c in components.ToArray())
				if (c is Animator a && a.enabledSent && !a.destroyed) a.Advance(TimeStep);
			foreach (Component c in components.ToArray())
				if (c.enabledSent && c.started && !c.destroyed) Send(c, "LateUpdate");
			foreach (Component c in components.ToArray()) {
				var r = c as Renderer;
				if (r == null) continue;
				// Visible here means only enabled and active, unlike Unity, which sends these
				// messages when a camera starts or stops rendering the renderer.
				bool visible = !r.destroyed && r.enabled && r.gameObject.activeInHierarchy;
				if (visible == r.visible) continue;
				r.visible = visible;
				foreach (Component other in r.gameObject.components.ToArray())
					if (!other.destroyed) Send(other, visible ? "OnBecameVisible" : "OnBecameInvisible");
			}
			FlushDestroys();
		}

		static void FlushDestroys() {
			for (int round = 0; round < 100; round++) {
				var due = pendingDestroys.FindAll(p => p.Value <= Time.time + 1e-4f);
				if (due.Count == 0) return;
				pendingDestroys.RemoveAll(p => p.Value <= Time.time + 1e-4f);
				foreach (var p in due) DestroyNow(p.Key);
			}
		}

		static void DestroyNow(Object o) {
			// Destroying a Transform is ignored silently here; Unity refuses it as well but logs
			// an error.
			if (o.destroyed || o is Transform) return;
			var go = o as GameObject;
			var comps = new List<Component>();
			if (go != null) Collect(go, comps); else if (o is Component c) comps.Add(c);
			foreach (Component c in comps)
				if (c.enabledSent && !c.destroyed) { c.enabledSent = false; Send(c, "OnDisable"); }
			foreach (Component c in comps) if (c.awoken && !c.destroyed) Send(c, "OnDestroy");
			if (go != null) {
				go.transform.SetParentRaw(null);
				MarkDestroyed(go.transform);
			}
			foreach (Component c in comps) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
				allObjects.Remove(c);
			}
			o.destroyed = true;
			allObjects.Remove(o);
			invokes.RemoveAll(t => t.owner.destroyed);
			foreach (Coroutine co in coroutines) if (co.owner.destroyed) co.done = true;
		}

		static void MarkDestroyed(Transform t) {
			t.gameObject.destroyed = true;
			objects.Remove(t.gameObject);
			allObjects.Remove(t.gameObject);
			foreach (Transform child in t) MarkDestroyed(child);
		}

		static void Collect(GameObject go, List<Component> into) {
			foreach (Component c in go.components) if (!c.destroyed) into.Add(c);
			foreach (Transform child in go.transform) Collect(child.gameObject, into);
		}

		internal static void Sync(GameObject root) {
			if (loading || suspend > 0) return;
			var comps = new List<Component>();
			Collect(root, comps);
			Sync(comps);
		}

		static bool ShouldBeEnabled(Component c) {
			return c.awoken && !c.destroyed && c.gameObject.activeInHierarchy && !(c is Behaviour b && !b.enabled);
		}

		// Brings the given components' messages up to date: OnDisable where they stopped being enabled (and the
		// coroutines of deactivated objects end), then Awake for each one newly active (collected first), then OnEnable.
		internal static void Sync(List<Component> comps) {
			if (loading || suspend > 0) return;
			foreach (Component c in comps)
				if (c.enabledSent && !ShouldBeEnabled(c)) { c.enabledSent = false; Send(c, "OnDisable"); }
			var set = new HashSet<Component>(comps);
			foreach (Coroutine co in coroutines)
				if (set.Contains(co.owner) && !co.owner.gameObject.activeInHierarchy) co.done = true;
			foreach (Component c in comps.FindAll(x => !x.awoken && !x.destroyed && x.gameObject.activeInHierarchy))
				if (!c.awoken && !c.destroyed) { c.awoken = true; Send(c, "Awake"); }
			foreach (Component c in comps)
				if (!c.enabledSent && ShouldBeEnabled(c)) { c.enabledSent = true; Send(c, "OnEnable"); }
		}

		// A message: the method of that name on the class or its bases, private too, most derived first; 0 or 1 parameter.
		// A returned IEnumerator runs as a coroutine. Exceptions are logged, and the frame goes on, as in Unity.
		internal static void Send(Component c, string name, object arg = null) {
			MethodInfo m = FindMethod(c.GetType(), name, arg != null);
			if (m == null) return;
			try {
				ParameterInfo[] ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1) {
					Type pt = ps[0].ParameterType;
					object a = arg;
					if (a == null) a = pt.IsValueType ? Activator.CreateInstance(pt) : null;
					else if (!pt.IsInstanceOfType(a) && a is IConvertible) a = Convert.ChangeType(a, pt);
					args = new[] { a };
				}
				object r = m.Invoke(c, args);
				if (r is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
			} catch (Exception e) {
				LogException(e is TargetInvocationException t ? t.InnerException : e);
			}
		}

		// One line: the exception and the first place outside the .NET library it passed through.
		internal static void LogException(Exception e) {
			// Only one stack line is kept, unlike Unity's console, which logs the whole trace.
			string[] lines = (e.StackTrace ?? "").Split('\n');
			string at = (Array.Find(lines, l => !l.Trim().StartsWith("at System.")) ?? lines[0]).Trim();
			Debug.LogError(e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
		}

		static MethodInfo FindMethod(Type type, string name, bool hasArg) {
			var key = (type, name, hasArg);
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					int n = m.GetParameters().Length;
					if (m.Name == name && n <= 1 && !m.IsGenericMethodDefinition && (found == null || (n == 1) == hasArg)) found = m;
				}
			}
			return methods[key] = found;
		}
	}
}
