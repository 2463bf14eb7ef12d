/*
 * Central singleton that links the scene's managers, tracks the loaded map and camera width,
 * pauses or slows game time, and saves and restores progress in one binary file under the
 * persistent data path. Save gathers player position, health, weapon levels, item counts, the
 * current build index and quest progress into a GameData object and serializes it. Load and
 * GetLevelToLoad read that file back through GameDataBinder. After each game-scene load except the
 * first, the map, NPC, quest and music managers are refreshed; on the first one the save is
 * applied unless a new game was chosen. Reloading sets flags on the Managers prefab, then destroys
 * this manager with the player and canvas.
 */
#pragma warning disable 0168
#pragma warning disable 0219
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Overwritten in every Awake, so the latest GameManager to wake is the one other scripts
	/// reach.
	/// </summary>
	public static GameManager instance = null;

	[Header("Managers")]
	public UIManager uiManager;
	public QuestManager questManager;
	public RewardManager rewardManager;
	public NPCManager npcManager;
	public ItemManager itemManager;
	public WeaponManager weaponManager;
	public SkillEffectManager skillEffectManager;
	public AudioManager audioManager;

	public PlayerBehaviour player;

	//Map Management
	[Tooltip("The reference to the loaded map")]
	[Header("Map")]
	public GameObject currentMap;
	[Tooltip("The name of the current map loaded in scene")]
	public string currentMapName;

	/// <summary>
	/// Half the camera's visible width in world units, set in Awake.
	/// </summary>
	[HideInInspector]
	public float widthOrtho;

	[Tooltip("Checks whether the map is loading")]
	[Header("Level/Game")]
	public bool isChangingLevel;
	[Tooltip("Checks if the game session is a new one")]
	public bool isNewGame;
	[Tooltip("Whether the manager is loading into menu, false into game")]
	public bool loadIntoMenu;

	bool _isPaused;
	bool _gameWin;

	/// <summary>
	/// Map name to its right and top border, recorded the first time a map is detected and never
	/// overwritten.
	/// </summary>
	public Dictionary<string, Vector2> maps = new Dictionary<string, Vector2>();

	[Header("Lives System")]
	[Tooltip("Inital amount of hearts the player has")]
	public int initMaxHearts = 5;
	[Tooltip("Maximum amount of hearts the player can have")]
	public int totalMaxHearts = 20;

	/// <summary>
	/// True until the first level load is handled; Start clears it when the manager starts in any
	/// scene other than build index 1, so the save is not applied then.
	/// </summary>
	bool _isFirstStart = true;

	int _levelToLoad = 1;

	void Awake()
	{

		instance = this;

		float widthPix = Screen.width;
		float heightPix = Screen.height;
		float aspectRatio = widthPix/heightPix;
		// orthographicSize is half the view height, so multiplying by the aspect ratio gives half
		// the width: 1920 by 1080 with size 5 gives 5 × 1.78 ≈ 8.89 units.
		widthOrtho = Camera.main.orthographicSize * aspectRatio;

	}


	void Start ()
	{

		DetectCurrentMap ();

		if(Application.loadedLevel != 1)
		{
			_isFirstStart = false;
		}
		
	}

	void Update ()
	{

		if (Input.GetKeyDown (KeyCode.R)) 
		{

			player.ResetPlayer ();
			uiManager.ResetPlayerHealth ();

		}
		
	}

	void OnLevelWasLoaded (int level)
	{

		if (!loadIntoMenu) 
		{

			if(!_isFirstStart)
			{

				// Later loads rescan the new scene: the map first so the camera bounds follow it,
				// then old NPC references are dropped before the scene's NPCs are registered and
				// given quests.
				DetectCurrentMap ();
				npcManager.RemoveNPCReferences ();
				npcManager.InitializeSceneNPC ();
				questManager.AssignQuestsToNPC ();

				audioManager.DetectMusic ();

			}
			else
			{
				if(isNewGame == false)
				{
					Load ();
				}

				_isFirstStart = false;
			}
				
			// isChangingLevel stays true for one second of scaled game time after each game-scene
			// load.
			StartCoroutine (ChangeLoadingStatus ());

		
		}

	}

	//This requires the Managers component, not the manager
	public int GetLevelToLoad ()
	{
		//Read the file if it does exist
		if(File.Exists(Application.persistentDataPath + "/Vibra_CS176.dat"))
		{
			//Opens the save file and deserializes it
			BinaryFormatter bf = new BinaryFormatter();
			// The binder refuses any type in the file that is not on its allowed list, which
			// aborts Deserialize with a SerializationException.
			bf.Binder = new GameDataBinder();
			using FileStream file = File.Open(Application.persistentDataPath + "/Vibra_CS176.dat", FileMode.Open);
			GameData data = (GameData)bf.Deserialize(file);
			file.Close();

			//replaces the level to load with the save file level
			_levelToLoad = data.savedLevel;

		}

		return _levelToLoad;

	}
		
	public void StartNewGame ()
	{
	
		Application.LoadLevel ("World00");
	
	}


	IEnumerator ChangeLoadingStatus()
	{
	
		yield return new WaitForSeconds (1);

		isChangingLevel = false;
	
	}

	public void DetectCurrentMap ()
	{
	
		MapSettings map = FindObjectOfType<MapSettings> ();

		if (map) 
		{
		
			currentMap =  map.gameObject;
			currentMapName = map.mapName;

			Vector2 mapDimensions = new Vector2 (map.rightBorder, map.topBorder);
			
			if (!maps.ContainsKey (map.mapName)) {
				
				maps.Add (map.mapName, mapDimensions);
				
			}

			if(Camera.main.GetComponent<CameraBehaviour>())
			{
				Camera.main.GetComponent<CameraBehaviour> ().SetCameraBounds ();
			}

		}
	
	}

	public void PauseGame(bool pause = true)
	{
		if (pause == true) 
		{
		
			// A time scale of 0 halts everything driven by scaled time, WaitForSeconds coroutines
			// included, until PauseGame(false) sets it back to 1.
			Time.timeScale = 0;
			_isPaused = true;
			uiManager.ShowPauseMenu (true);
			instance.audioManager.TogglePause (true);

		} 
		else
		{
			Time.timeScale = 1;
			_isPaused = false;
			uiManager.ShowPauseMenu (false);
			instance.audioManager.TogglePause (false);
		}
	}

	public void ReturnToMenu ()
	{
		Application.LoadLevel ("Menu");
		UnloadGameAssets ();
	}

	public void LoadCredits(float delay = 1)
	{
	
		GameObject.Find ("Managers").GetComponent<FadingManager> ().BeginFade(1, 0.8f);

		Application.LoadLevel ("CreditsScreen");
		UnloadGameAssets ();

	}

	public IEnumerator ReloadLevel (float delay)
	{

		// The wait runs on scaled time, so it only ends while Time.timeScale is above zero.
		yield return new WaitForSeconds (delay);

		ReloadFromPreviousSave ();

		Time.timeScale = 1;

	}

	public IEnumerator TemporarySlowTime(float slowAmount, float delayTillRevert, float revertAmount = 1, bool deathAfterRevert = false)
	{

		// Example: slowAmount 0.2 and delayTillRevert 1 hold the slow-down for 5 real seconds,
		// because the wait itself runs at 0.2 speed.
		Time.timeScale = slowAmount;

		yield return new WaitForSeconds (delayTillRevert);

		Time.timeScale = revertAmount;

		if(deathAfterRevert)
		{
			uiManager.ShowDeathFeedback ();
		}
			
	}

	public void SlowTime(float slowAmount, float delayTillRevert, float revertAmount = 1)
	{

		StartCoroutine (TemporarySlowTime (slowAmount, delayTillRevert, revertAmount));

	}


	void ReloadFromPreviousSave()
	{
		//Load from the save		
		GameObject managersPrefab = Resources.Load ("ObjectPersistance/Managers") as GameObject;
		// The flags go on the GameManager of the prefab asset from Resources, so a manager made
		// from that prefab starts with them, not this instance.
		GameManager newManager = managersPrefab.GetComponent<GameManager> ();
		newManager.isChangingLevel = true;

		if (File.Exists (Application.persistentDataPath + "/Vibra_CS176.dat")) 
		{
			if(isNewGame)
			{
				newManager.isNewGame = true;
				StartNewGame ();
			}
			else
			{
				newManager.isNewGame = false;
				Application.LoadLevel (GetLevelToLoad ());

			}

		}
		else
		{
			newManager.isNewGame = true;
			StartNewGame ();

		}
			
		//Unloads the managers
		UnloadGameAssets ();

	}

	void UnloadGameAssets()
	{
	
		Destroy (player.gameObject);
		Destroy (uiManager.GetCanvas);
		Destroy (gameObject);
	
	}

	public void Save()
	{

		//Open a formatter and a File
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Create(Application.persistentDataPath + "/Vibra_CS176.dat");

		//create a new Data instance and allocate the variables to save
		GameData data = new GameData ();

		//The player transform position

		data.playerPositionX = player.transform.position.x;
		data.playerPositionY = player.transform.position.y;
		data.playerCurrentLives = player.CurrentHealth;

		data.playerMaxLives = player.MaxHealth;

		data.weaponMeleeLevel = weaponManager.MeleeLevel;
		data.weaponRangeLevel = weaponManager.RangeLevel;

		//pass through the item list to the gamemanager
		data.itemsList = player.inventory.itemsList;
	
		// This build index is what GetLevelToLoad later hands to Application.LoadLevel.
		data.savedLevel = Application.loadedLevel;

		//Pass through the quest data
		questManager.SaveQuestProgress (data);

		//save
		bf.Serialize (file, data);

		//Close
		file.Close ();
	}

	public void Load()
	{
		if(File.Exists(Application.persistentDataPath + "/Vibra_CS176.dat"))
		{
			//Opens the save file and deserializes it
			BinaryFormatter bf = new BinaryFormatter();
			bf.Binder = new GameDataBinder();
			using FileStream file = File.Open(Application.persistentDataPath + "/Vibra_CS176.dat", FileMode.Open);
			GameData data = (GameData)bf.Deserialize(file);
			file.Close();

			//Set the player transform
			Vector3 newPlayerPos = new Vector3 (data.playerPositionX, data.playerPositionY, 0);
			player.transform.position = newPlayerPos;

			//Grab the weapon info
			weaponManager.MeleeLevel = data.weaponMeleeLevel;
			weaponManager.RangeLevel = data.weaponRangeLevel;

			//Health
			player.LoadLives(data.playerCurrentLives, data.playerMaxLives);

			//Load inventory
			player.inventory.LoadInventoryData(data);

			// The inventory above only stored the saved counts; Inventory.Start is what adds them,
			// so Load must run before that Start for the items to show.
			questManager.LoadQuestProgress (data);
			uiManager.UIConsole("Successfully loaded Saved Game", Color.green);
		}
		else
		{
			uiManager.UIConsole("<b>Loading new game session...</b> ", Color.yellow);
		}
	}

	public void Delete()
	{
		File.Delete(Application.persistentDataPath + "/Vibra_CS176.dat");

		questManager.DeleteQuestProgress ();

		uiManager.UIConsole("Successfully deleted " + Application.persistentDataPath + "/Vibra_CS176.dat", Color.black);
	}

	public bool IsPaused {
		get {
			return _isPaused;
		}
	}

	public bool GameWin {
		get {
			return _gameWin;
		}
		set {
			_gameWin = value;
		}
	}
}

/// <summary>
/// Serializable record written and read whole by BinaryFormatter; its dictionaries start empty so a
/// save without items or quests still holds them.
/// </summary>
[System.Serializable]
public class GameData
{
	public int savedLevel;

	//Player Settings
	public float playerPositionX;
	public float playerPositionY;
	public int playerCurrentLives;
	public int playerMaxLives;

	//Weapon Settings
	public int weaponMeleeLevel;
	public int weaponRangeLevel;

	public Dictionary<int, List<int>> trackedQuest = new Dictionary<int, List<int>> ();
	public Dictionary<int, int> itemsList = new Dictionary<int, int> ();

}

//Only lets the save data types through when reading a save file
class GameDataBinder : SerializationBinder
{
	public override System.Type BindToType(string assemblyName, string typeName)
	{
		if (typeName == typeof(GameData).FullName)
		{
			return typeof(GameData);
		}

		// Other types are resolved from the names in the file and checked with IsAllowed; an
		// unknown or refused type throws and ends the whole Deserialize call.
		System.Type type = System.Type.GetType (typeName + ", " + assemblyName);

		if (type == null || !IsAllowed (type))
		{
			throw new SerializationException ("Unexpected type in save file: " + typeName);
		}

		return type;
	}

	static bool IsAllowed(System.Type type)
	{
		if (type == typeof(GameData) || type.IsPrimitive || type == typeof(string))
		{
			return true;
		}

		if (type.IsArray)
		{
			return IsAllowed (type.GetElementType ());
		}

		// Any other generic type must come from the core library's System.Collections.Generic
		// namespace, and each type argument is checked in turn: Dictionary<int, List<int>> passes
		// because int is primitive and List<int> passes the same test.
		if (!type.IsGenericType || type.Assembly != typeof(object).Assembly || type.Namespace != "System.Collections.Generic")
		{
			return false;
		}

		foreach (System.Type argument in type.GetGenericArguments ())
		{
			if (!IsAllowed (argument))
			{
				return false;
			}
		}

		return true;
	}
}
