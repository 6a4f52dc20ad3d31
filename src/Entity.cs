/*
 * Lookup tables from area, enemy and item types, and from ids to stages, weapons and shields.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's content tables, the Resources asset "Entity".
/// </summary>
public class Entity : ScriptableObject {
	/// <summary>
	/// Each read of Instance calls Resources.Load again; no field keeps the result.
	/// </summary>
	public static Entity Instance {
		get { return Resources.Load<Entity>("Entity"); }
	}

	public Dictionary<AreaType, Area> areas = new Dictionary<AreaType, Area>();
	public Dictionary<EnemyType, GameObject> enemies = new Dictionary<EnemyType, GameObject>();
	public Dictionary<ItemType, GameObject> items = new Dictionary<ItemType, GameObject>();
	public Dictionary<int, Stage> stages = new Dictionary<int, Stage>();
	/// <summary>
	/// Keyed by equipment id; GameData.Deserialize finds saved gear here.
	/// </summary>
	public Dictionary<int, Equipment> weapons = new Dictionary<int, Equipment>();
	public Dictionary<int, Equipment> shields = new Dictionary<int, Equipment>();
}
