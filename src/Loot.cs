using UnityEngine;

/// <summary>
/// A spawnChance of 0 never drops. A chance of 50 drops about half the time.
/// </summary>
[System.Serializable]
public class Loot {
	/* The item to drop upon Enemy's death */
	[Tooltip("Item to drop upon death")]
	public GameObject itemDrop;

	/* Chance of spawning this item  */
	[Range(0f, 100f), Tooltip ("The chance of spawning dropping this item in terms of percentage")]
	public float spawnChance = 100f;
}
