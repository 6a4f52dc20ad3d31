// Stand-in for the Unity engine (UnityEngine): Transform; world position = parent position + parent lossy scale * local
// position; rotations are stored, not composed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		readonly List<Transform> children = new List<Transform>();
		Transform mParent;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return mParent == null ? localPosition : mParent.position + Vector3.Scale(mParent.lossyScale, localPosition); }
			set { localPosition = mParent == null ? value : Divide(value - mParent.position, mParent.lossyScale); }
		}

		/// <summary>
		/// Returns localRotation even under a rotated parent; in Unity, rotation is the parent's
		/// world rotation combined with localRotation.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }

		// Keeps the world position and scale, as Unity does.
		public Transform parent {
			get { return mParent; }
			set {
				if (value == mParent) return;
				for (Transform t = value; t != null; t = t.mParent) if (t == this) return;
				Vector3 pos = position, scale = lossyScale;
				SetParentRaw(value);
				position = pos;
				localScale = value == null ? scale : Divide(scale, value.lossyScale);
				EngineLoop.Sync(gameObject);
			}
		}

		internal void SetParentRaw(Transform value) {
			if (mParent != null) mParent.children.Remove(this);
			mParent = value;
			if (value != null) value.children.Add(this);
		}

		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A path of child names ("A/B"); a leading '/' starts from the scene's roots. Inactive children are found too.
		public Transform Find(string name) {
			if (name.StartsWith("/")) return FindFromRoots(name.Substring(1));
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.Find(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		internal static Transform FindFromRoots(string path) {
			int slash = path.IndexOf('/');
			string first = slash < 0 ? path : path.Substring(0, slash);
			foreach (GameObject go in EngineLoop.objects) {
				if (go.transform.mParent != null || go.asset || go.name != first) continue;
				Transform t = slash < 0 ? go.transform : go.transform.Find(path.Substring(slash + 1));
				if (t != null) return t;
			}
			return null;
		}
	}
}
