// Stand-in for the Unity engine (UnityEngine): GameObject, a named, activatable holder of components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool asset;
		public int layer;
		/// <summary>
		/// Any tag and any layer number are accepted here, unlike Unity, which rejects an undefined
		/// tag and a layer outside 0 to 31.
		/// </summary>
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name) {
			this.name = name;
			EngineLoop.objects.Add(this);
			transform = new Transform();
			Attach(transform);
		}

		public GameObject(string name, params Type[] components) : this(name) {
			foreach (Type t in components) AddComponent(t);
		}

		public bool activeInHierarchy {
			get {
				if (!activeSelf) return false;
				Transform p = transform.parent;
				return p == null ? !asset && !destroyed : p.gameObject.activeInHierarchy;
			}
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value) {
			if (activeSelf == value) return;
			activeSelf = value;
			EngineLoop.Sync(this);
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
			EngineLoop.components.Add(c);
		}

		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component {
			var result = new List<T>();
			foreach (Component c in components) if (c is T t) result.Add(t);
			return result.ToArray();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineLoop.Sync(new List<Component> { c });
			return c;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component {
			var result = new List<T>();
			Collect(transform, includeInactive, result);
			return result.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> result) where T : Component {
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.components) if (c is T tc) result.Add(tc);
			foreach (Transform child in t) Collect(child, includeInactive, result);
		}

		// Scripts only, as Unity's SendMessage reaches MonoBehaviours alone, and nothing on an inactive object.
		public void SendMessage(string methodName, object value = null) {
			// A message no script receives is dropped silently here, unlike Unity's SendMessage,
			// whose default options log an error.
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) EngineLoop.Send(c, methodName, value);
		}

		// Active scene objects only.
		public static GameObject Find(string name) {
			// The name is matched exactly here, unlike Unity's Find, which treats a name
			// containing '/' as a path through the hierarchy.
			foreach (GameObject go in EngineLoop.objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}
	}
}
