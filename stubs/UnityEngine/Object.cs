// Stand-in for the Unity engine (UnityEngine): Object, the base of everything the engine keeps; destroyed ones equal null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string mName = "";

		public Object() { EngineLoop.allObjects.Add(this); }

		public virtual string name { get { return mName; } set { mName = value; } }

		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		/// <summary>
		/// This is plain reference equality, so a destroyed object is not Equal to null, unlike
		/// Unity, whose Equals compares as == does.
		/// </summary>
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			// Assets are queued like anything else here, unlike Unity, which refuses to destroy
			// assets and logs an error.
			if (obj != null) EngineLoop.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }

		public static T FindObjectOfType<T>() where T : Object {
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}

		// Active scene objects only: no assets, nothing inactive.
		public static T[] FindObjectsOfType<T>() where T : Object {
			var result = new List<T>();
			foreach (GameObject go in EngineLoop.objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				if (go is T t) result.Add(t);
				foreach (Component c in go.components) if (c is T tc && !c.destroyed) result.Add(tc);
			}
			return result.ToArray();
		}

		public static Object Instantiate(Object original) { return Clone(original, null, default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object original, Vector3? position, Quaternion rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject root;
			EngineLoop.suspend++;
			try {
				root = CloneTree(source, map);
				foreach (var pair in map)
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			} finally { EngineLoop.suspend--; }
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = position.HasValue ? rotation : source.transform.rotation;
			EngineLoop.Sync(root);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name);
			go.activeSelf = source.activeSelf;
			go.layer = source.layer;
			go.tag = source.tag;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform) {
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.SetParentRaw(go.transform);
			}
			return go;
		}

		static readonly object Skip = new object();

		// Engine components keep all their state; scripts only their serialized fields, as Unity's serializer does.
		static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0) {
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!engine && (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true)))) continue;
					object v = CopyValue(f.GetValue(from), map, engine, depth);
					if (v != Skip) f.SetValue(to, v);
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, bool engine, int depth) {
			// A null field stays null here, unlike Unity's serializer, which does not keep null
			// for serializable classes and gives the copy a new instance.
			if (v == null || v is string || v is ValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (v is Array a && a.Rank == 1) {
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) {
					object e = CopyValue(a.GetValue(i), map, engine, depth);
					if (e == Skip) return Skip;
					copy.SetValue(e, i);
				}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) {
					object c = CopyValue(e, map, engine, depth);
					if (c == Skip) return Skip;
					copy.Add(c);
				}
				return copy;
			}
			if (engine) return v;
			// Nesting stops after seven levels here, where Unity's serializer allows ten.
			if (t.IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate) && depth < 7) {
				object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
					? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
				CopyFields(v, copy, map, depth + 1);
				return copy;
			}
			return Skip;
		}
	}
}
