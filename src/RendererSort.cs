/*
 * Applies the serialized sorting layer ID and order to the renderer once, in Awake.
 */
using UnityEngine;

public class RendererSort : MonoBehaviour {
    [SerializeField]
    [SortingLayerName]
    private int sortingLayer;

    [SerializeField]
    private int orderInLayer;

    private void Awake () {
        renderer.sortingOrder = orderInLayer;
        renderer.sortingLayerID = sortingLayer;
    }
}
