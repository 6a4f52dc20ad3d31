/*
 * Once the particle system has no live particles (children included when checkWithChildren is
 * set), the object goes back to the pool under its own name or is destroyed.
 */
using UnityEngine;


[RequireComponent (typeof(ParticleSystem))]
public class RemoveOnParticleSystemFinish : MonoBehaviour {
    private ParticleSystem mParticleSystem;

    [SerializeField]
    private bool useObjectPool;

    [SerializeField]
    private bool checkWithChildren;

    void Awake () {
        mParticleSystem = GetComponent<ParticleSystem> ();
    }
    
    private void Update () {
        if (!mParticleSystem.IsAlive (checkWithChildren)) {
            if (useObjectPool) {
                // The object's name serves as the pool key, so it must match the key used when
                // popping it.
                ObjectPool.Instance.Push (gameObject.name, gameObject);
            } else {
                Destroy (gameObject);
            }
        }
    }
}
