// Stand-in for the Unity engine (UnityEngine): rays and box colliders (axis-aligned; rotation ignored).
namespace UnityEngine {
	public struct Ray {
		public Vector3 origin, direction;
		/// <summary>
		/// The direction is kept as given, unlike Unity's Ray, which normalizes it.
		/// </summary>
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Transform transform;
		public Vector3 point;
		public Collider collider;
	}

	public class Collider : Component {
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public static class Physics {
		// The nearest enabled BoxCollider on an active object that the ray enters ahead of its origin.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = default(RaycastHit);
			float best = float.MaxValue;
			foreach (Component c in EngineLoop.components.ToArray()) {
				var box = c as BoxCollider;
				// Layers are ignored here, unlike Unity's default mask, which skips the Ignore
				// Raycast layer.
				if (box == null || box.destroyed || !box.enabled || !box.gameObject.activeInHierarchy) continue;
				Vector3 s = box.transform.lossyScale;
				Vector3 mid = box.transform.position + Vector3.Scale(s, box.center);
				Vector3 half = Vector3.Scale(box.size, s) * 0.5f;
				float t;
				if (Enter(ray, mid, half, out t) && t < best) {
					best = t;
					hitInfo.transform = box.transform;
					hitInfo.collider = box;
					hitInfo.point = ray.origin + ray.direction * t;
				}
			}
			return hitInfo.collider != null;
		}

		static bool Enter(Ray ray, Vector3 mid, Vector3 half, out float t) {
			// A ray starting inside a box hits it at distance 0 here, unlike Unity, whose raycasts
			// miss colliders containing the origin.
			float tMin = 0, tMax = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { mid.x - System.Math.Abs(half.x), mid.y - System.Math.Abs(half.y), mid.z - System.Math.Abs(half.z) };
			float[] hi = { mid.x + System.Math.Abs(half.x), mid.y + System.Math.Abs(half.y), mid.z + System.Math.Abs(half.z) };
			t = 0;
			for (int i = 0; i < 3; i++) {
				if (d[i] == 0) {
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float a = (lo[i] - o[i]) / d[i], b = (hi[i] - o[i]) / d[i];
				if (a > b) { float x = a; a = b; b = x; }
				tMin = System.Math.Max(tMin, a);
				tMax = System.Math.Min(tMax, b);
				if (tMin > tMax) return false;
			}
			t = tMin;
			return true;
		}
	}
}
