/*
 * Inspector-only data for a map: a name used as a lookup key, its size, and right and top border
 * values, with no behaviour of its own.
 */
using UnityEngine;

public class MapSettings : MonoBehaviour {
	[Header("Map Name")]
	[Tooltip("The ID to access from dictionary")]
	public string mapName = "World01_Map01";
	
	[Header("Map size")]
	[Tooltip("Size of map assigned to mapID key")]
	public Vector2 mapSize;
	
	[Header("Map border")]
	public float rightBorder;
	public float topBorder;
	
}
