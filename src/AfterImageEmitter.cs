/*
 * Leaves fading copies of this object's sprite behind it at a fixed interval. Each copy comes from
 * the pool under the key "afterImage", or is built with a SpriteRenderer and an AfterImage when
 * the pool gives nothing. It then takes this object's pose, world scale, sprite and sorting, gets
 * its start color, end color and lifetime, and is switched on.
 */
using UnityEngine;

public class AfterImageEmitter : MonoBehaviour {
    private SpriteRenderer mRenderer; 

    [SerializeField]
    private float emitRate;

    [SerializeField]
    private Color beginColor = Color.white;

    [SerializeField]
    private Color endColor;

    [SerializeField]
    private float lifeTime;

    [SerializeField]
    private GameObject prefabRoot;

    private void Start () {
        mRenderer = gameObject.GetComponent<SpriteRenderer> ();

        InvokeRepeating ("emit", 0, emitRate);
    }
    
    private void emit () {
        // No copy is made while this object is inactive in the hierarchy.
        if (gameObject.activeInHierarchy) { 
            var obj = ObjectPool.Instance.Pop ("afterImage"); 
            if (obj == null) {
                obj = new GameObject ("afterImage");

                obj.AddComponent<SpriteRenderer> ();
                obj.AddComponent<AfterImage> ();
            }

            obj.layer = gameObject.layer;

            // The copy becomes a sibling of this object, or of prefabRoot when that is set, so it
            // does not move along with this object afterward.
            if (prefabRoot == null) {
                obj.transform.parent = transform.parent;
            } else {
                obj.transform.parent = prefabRoot.transform.parent;
            }

            obj.transform.position = transform.position;
            obj.transform.rotation = transform.rotation;
            // Dividing by the new parent's world scale gives the copy the same world scale as this
            // object. For example, world scale 2 under a parent scaled 0.5 gives local scale 4. At the
            // scene root the local scale is the world scale.
            Vector3 parentScale = obj.transform.parent == null ? Vector3.one : obj.transform.parent.lossyScale;
            obj.transform.localScale = new Vector3 (
                transform.lossyScale.x / parentScale.x,
                transform.lossyScale.y / parentScale.y,
                transform.lossyScale.z / parentScale.z
                );

            SpriteRenderer r = obj.GetComponent<SpriteRenderer> ();

            r.sprite = mRenderer.sprite;
            r.material = mRenderer.material;
            // One below the source's order, so the copy draws behind it in the same sorting layer.
            r.sortingOrder = mRenderer.sortingOrder - 1;
            r.sortingLayerID = mRenderer.sortingLayerID;

            AfterImage i = obj.GetComponent<AfterImage> ();

            // Colors multiply per channel: with beginColor white the copy starts with the sprite's
            // own tint, and with (1, 1, 1, 0.5) its alpha is halved.
            i.Initialize (mRenderer.color * beginColor, endColor, lifeTime);

            // Activation comes last, so a pooled copy is fully set up before it shows.
            obj.SetActive (true);
        }
    }

}
