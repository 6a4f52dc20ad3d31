/*
 * Gives the Rigidbody a single kick when the object wakes: a force and a torque in world axes plus
 * a force and a torque in local axes.
 */
using UnityEngine;

[RequireComponent (typeof(Rigidbody))]
public class Impluse : MonoBehaviour {
    [SerializeField]
    private Vector3 force;

    [SerializeField]
    private Vector3 relativeForce;
    
    [SerializeField]
    private Vector3 torque;

    [SerializeField]
    private Vector3 relativeTorque;

    private void Awake () {
        // An impulse changes velocity by force over mass, so (0, 10, 0) on mass 2 adds 5 upward.
        rigidbody.AddForce ( force, ForceMode.Impulse );
        rigidbody.AddRelativeForce ( relativeForce, ForceMode.Impulse );

        rigidbody.AddTorque ( torque, ForceMode.Impulse );
        rigidbody.AddRelativeTorque ( relativeTorque, ForceMode.Impulse );

    }

}
