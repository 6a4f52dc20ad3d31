using UnityEngine;

/// <summary>
/// Marks an int field as a sorting layer id, for the inspector.
/// </summary>
public class SortingLayerNameAttribute : PropertyAttribute {
}
