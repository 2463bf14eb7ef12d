/*
 * Builds a grid of rows by columns of randomly chosen ground tiles, centred on the origin. Start
 * must work out the tile size before BuildLevel, because placement and the map borders both use
 * _spriteSize. BuildLevel records each chosen prefab index in _level and puts every tile under one
 * parent object that carries a MapSettings.
 */
using UnityEngine;
using System.Collections.Generic;

public class TilemapCreator : MonoBehaviour {

	private const float _worldPixels = 100.0f;

	// Level generation stuff
	[Header("Ground Tile Prefabs")]
	public List<GameObject> groundTiles;
	[Range(1, 100), Header("The size of the level")]
	public int rows;
	[Range(1, 100)]
	public int columns;
	private float _spriteSize;
	[Header("The resolution of the tile")]
	public int spriteResolution = 64;
	private List<List<int>> _level = new List<List<int>>();
	
	void Start() {
		CheckSpriteSize();
		BuildLevel();
	}
	
	private void CheckSpriteSize() {
		float scale = spriteResolution / _worldPixels;
		// This equals spriteResolution divided by pixelsPerUnit. For example, 64 and 100 give 0.64
		// world units. Only the first prefab is read, so the list needs at least one entry.
		_spriteSize = (_worldPixels / groundTiles[0].GetComponent<SpriteRenderer>().sprite.pixelsPerUnit) * scale;
	}
	 
	private void BuildLevel() {
		GameObject parent = new GameObject();
		parent.name = "Parent_EnvironmentTiles";
		
		/* resize the map bounds */
		parent.AddComponent<MapSettings>().mapSize = new Vector2(columns, rows);
		SetMapSettings(parent);
		 	
		// Tile centres are shifted so the grid is centred. For example, 3 columns of size 1 give
		// halfCols 1, which places tiles at x = -1, 0 and 1.
		float halfCols = ((columns * _spriteSize) * 0.5f) - _spriteSize / 2;
		float halfRows = ((rows * _spriteSize) * 0.5f) - _spriteSize / 2;
		 
		for (int r = 0; r < rows; r++) {
			_level.Add(new List<int>());
			
			for (int c = 0; c < columns; c++) {
				GameObject tilePrefab = null;
				
				/* randomize the tile prefabs */
				_level[r].Add(RandomizeListIndex(groundTiles));
				tilePrefab = groundTiles[_level[r][c] ];
				
				float xPos = (c * _spriteSize) - halfCols;
				float yPos = (r * _spriteSize) - halfRows;
				
				GameObject tile = Instantiate(tilePrefab, new Vector3(xPos, yPos, 0), Quaternion.identity);
				tile.transform.parent = parent.transform;
			}
		}
	}
	
	private void SetMapSettings(GameObject parent) {
		MapSettings mapSetting = parent.GetComponent<MapSettings>();
		
		// The borders are half the grid size, which puts them at the outer edge of the outermost
		// tiles. For example, 3 columns of size 1 give 1.5.
		mapSetting.rightBorder = columns * 0.5f * _spriteSize;
		mapSetting.topBorder = rows * 0.5f * _spriteSize;
	}
	
	private int RandomizeListIndex<T>(List<T> theList) {
		// The integer maximum of Random.Range is exclusive, so this returns 0 to Count-1.
		return Random.Range(0, theList.Count);
	}
}
