// Stand-in for the Unity engine (UnityEngine): Rigidbody. There is no physics step: an impulse on mass 1 adds to
// velocity or angularVelocity.
namespace UnityEngine {
	public enum ForceMode { Impulse }

	public class Rigidbody : Component {
		public Vector3 velocity;
		public Vector3 angularVelocity;

		public void AddForce(Vector3 force, ForceMode mode) { velocity += force; }
		public void AddTorque(Vector3 torque, ForceMode mode) { angularVelocity += torque; }
		// Local axes equal world axes because rotations are stored, not applied.
		public void AddRelativeForce(Vector3 force, ForceMode mode) { velocity += force; }
		public void AddRelativeTorque(Vector3 torque, ForceMode mode) { angularVelocity += torque; }
	}
}
