/*
 * Art for one area: background and ground sprites, cell and wall prefabs.
 */
using UnityEngine;

public class Area : ScriptableObject {
	public Sprite background;
	public Sprite ground;
	public GameObject cellPrefab;
	public GameObject wallTopPrefab;
	public GameObject wallBottomPrefab;
	public GameObject wallPrefab;
}
