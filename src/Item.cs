/*
 * Component marking a stage item with its grid position and item type.
 */
using UnityEngine;

public class Item : MonoBehaviour {

    public Point2 Position {get;set;}
    public ItemType type;
}
