/*
 * Holds the player's items as an id-to-count dictionary and mirrors each held id in a 4 by 5 grid
 * of slot ids, where 0 marks an empty slot. Start builds the grid, finds the basic potion id and
 * replays through AddItem any counts a save handed over. While the game is neither paused nor the
 * player dead, Update toggles the panel, moves a wrapping cursor over the grid, uses the selected
 * item on Submit and drinks a potion on quick use. Each added item is reported to QuestManager as
 * a collect requirement with its new total.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Inventory : MonoBehaviour {

	/// <summary>
	/// Cap on distinct item ids; CheckSlotCount only builds the grid when rows × columns equals it
	/// (4 × 5 = 20).
	/// </summary>
	const int _slotMax = 20;

	const int _columns = 5;
	int _rows = 4;

	Dictionary<int, int> _itemsList = new Dictionary<int, int>();
	/// <summary>
	/// Counts received from a save; only applied when LoadInventory runs in Start.
	/// </summary>
	Dictionary<int, int> _trackedItems = new Dictionary<int, int> ();

	bool _isShowingInventory;

	//int[][] index 0 = row, index 1 = column
	int[][] _inventorySlots;
	GameObject[][] _inventoryItem;

	int navRow;
	int navColumn;

	int _basicPotionID;

	bool _isNavigating;

	void Start ()
	{

		CheckSlotCount ();
		CheckPotionCount ();

		LoadInventory ();
		
	}

	void Update ()
	{

		if (!GameManager.instance.IsPaused && !GameManager.instance.player.Dead) {

			CheckInventoryActivation ();

			if (_isShowingInventory) {
			
				CheckNavigation ();
				CheckItemUse ();
			
			}

			CheckQuickUse ();

		}
	}

	public void LoadInventoryData(GameData data)
	{

		_trackedItems = data.itemsList;

	}

	void LoadInventory ()
	{
		if (_trackedItems.Count > 0) {

			foreach (int id in _trackedItems.Keys) {
			
				AddItem (id, _trackedItems [id]);
			
			}

		}
	}

	void CheckItemUse()
	{

		// Slot id 0 means empty, so Submit on an empty cell does nothing.
		if (_inventorySlots[navRow][navColumn] != 0 && Input.GetButtonDown ("Submit")) {
			GameManager.instance.audioManager.PlaySound ("ButtonSelect");

			Item item = GetItem (_inventorySlots [navRow] [navColumn]);
		
		
			item.UseItem ();

		}
	
	}

	void CheckQuickUse()
	{
		// Quick use needs a held potion and missing health, so a press at full health does not
		// spend one.
		if (_itemsList.ContainsKey (_basicPotionID) && GameManager.instance.player.CurrentHealth < GameManager.instance.player.MaxHealth && Input.GetButtonDown ("QuickPotionUse")) {

			Item item = GetItem (_basicPotionID);
			item.UseItem ();
		
		}

	}

	void Navigation()
	{

		GameObject previousSelection = inventoryItem [navRow] [navColumn];

		// Horizontal input wins over vertical, and only one step is taken per call; down on the
		// stick moves to the next row.
		if (Input.GetAxisRaw ("Horizontal") < 0) {
			navColumn--;
		} else if (Input.GetAxisRaw ("Horizontal") > 0) {
			navColumn++;
		} else if (Input.GetAxisRaw ("Vertical") < 0) {
			navRow++;
		} else if (Input.GetAxisRaw ("Vertical") > 0) {
			navRow--;
		}

		// Wrapping: moving up from row 0 lands on row 3, and right from column 4 returns to column
		// 0.
		if (navRow < 0) {
			navRow = inventoryItem.Length - 1;
		} else if (navRow > inventoryItem.Length - 1) {
			navRow = 0;
		}

		if (navColumn < 0) {
			navColumn = inventoryItem [navRow].Length - 1;
		} else if (navColumn > inventoryItem [navRow].Length - 1) {
			navColumn = 0;
		}

		GameObject currentSelection = inventoryItem [navRow] [navColumn];
		int itemID = _inventorySlots [navRow] [navColumn];

		GameManager.instance.uiManager.NavigateInventory (previousSelection, currentSelection, itemID);
		GameManager.instance.audioManager.PlaySound("MenuNavigate");
	
	}

	void CheckNavigation()
	{
	
		// The latch makes one held direction move the cursor once; the axis must return to 0
		// before the next step.
		if (Input.GetAxisRaw ("Vertical") != 0 || Input.GetAxisRaw ("Horizontal") != 0) {
			if (!_isNavigating) {
				Navigation ();
				_isNavigating = true;
			}
		} else {
		
			_isNavigating = false;
		
		}
	
	}

	void CheckInventoryActivation()
	{
		if (Input.GetButtonDown ("Inventory")) {

			ShowInventory(!_isShowingInventory, _rows);

			if (_isShowingInventory) 
			{
				// Opening always puts the cursor back on the top-left slot and highlights it.
				ResetNavigation ();
			}

		}
	}

	void ResetNavigation (bool maintainCount = false)
	{
	
		// maintainCount keeps the cursor where it was, used after the contents change while the
		// panel is open.
		if (!maintainCount) 
		{
		
			navRow = 0;
			navColumn = 0;
		
		}

		Navigation ();
	
	}

	void CheckSlotCount()
	{
	
		if (_rows * _columns == _slotMax) {

			_inventorySlots = new int[_rows][];
			_inventoryItem = new GameObject[_rows][];

			for (int i = 0; i < _inventorySlots.Length; i++) {
			
				_inventorySlots [i] = new int[_columns];
				_inventoryItem [i] = new GameObject[_columns];
			
			}
		
		}

	}

	void CheckPotionCount()
	{

		ItemManager itemManager = GameManager.instance.itemManager;
		for (int i = 0; i < itemManager.itemsList.Count; i++) {

			// Keys are taken in the dictionary's enumeration order, and the first basic potion
			// found is the one quick use drinks.
			int itemID = itemManager.itemsList.Keys.ElementAt (i);

			if (itemManager.itemsList [itemID].itemType == Item.ItemTypes.BASICPOTION) {
			
				_basicPotionID = itemID;

				GameManager.instance.uiManager.UpdatePotionTracker (itemID);
				break;
			}
		
		}
	}

	public void CheckInventory(int itemID)
	{

		//id 0 blank
		if (_itemsList.Count > 0 && _itemsList.ContainsKey(itemID)) {
			
			// Resends the current total for a held id to the quest collect checks; ids not held
			// are ignored.
			int currentItemAmount = _itemsList [itemID];

			//check for the objective for quests with the correct itemID and count
			GameManager.instance.questManager.CheckForRequirement (Quest.RequirementTypes.COLLECT, itemID, currentItemAmount, true);
		
		} 
		
	}

	public void ShowInventory(bool setActive = true, int rows = 1)
	{
	
		// The flag flips on every call whatever setActive says; the panel state passed to the UI
		// comes from setActive.
		_isShowingInventory = !_isShowingInventory;

		GameManager.instance.uiManager.ShowInventory (setActive, rows);

	}

	void AddIntoInventorySlot(int id)
	{

		bool foundEmptySlot = false;

		for (int rows = 0; rows < _inventorySlots.Length; rows++) {
			
			if (!foundEmptySlot) {
				
				for (int columns = 0; columns < _inventorySlots [rows].Length; columns++) {
					
					// Row-major search: with row 0 full, the next new id goes to row 1, column 0.
					if (_inventorySlots [rows] [columns] == 0) {
						
						_inventorySlots [rows] [columns] = id;
						
						foundEmptySlot = true;
						break;
					}
					
				}
				
			} else {
				break;
			}
			
		}

	}

	void RemoveFromInventorySlot(int id)
	{

		bool foundEmptySlot = false;

		for (int rows = 0; rows < _inventorySlots.Length; rows++) {
			
			if (!foundEmptySlot) {
				
				for (int columns = 0; columns < _inventorySlots [rows].Length; columns++) {
					
					if (_inventorySlots [rows] [columns] == id) {
						
						_inventorySlots [rows] [columns] = 0;
						
						foundEmptySlot = true;
						break;
					}
					
				}
				
			} else {
				break;
			}
			
		}

	}

	public void AddItem(int id, int amount = 1)
	{

		// The 20-slot limit counts distinct IDs; stacking an existing ID always passes.
		if (_itemsList.Count < _slotMax || _itemsList.ContainsKey (id)) {
			
			if (_itemsList.ContainsKey (id)) {
				
				// Example: holding 2 of id 7, AddItem(7, 3) makes 5 without taking a new slot.
				_itemsList [id] += amount;
			
			} else {

				_itemsList.Add (id, amount);
				AddIntoInventorySlot (id);
			
			}

			//Update status for potions
			if(GameManager.instance.itemManager.itemsList[id].itemType == Item.ItemTypes.BASICPOTION)
			{
			
				GameManager.instance.uiManager.UpdatePotionTracker (id);
			
			}

		}

		//Once the id can be found in the right qyest, it will find the quest with the correct object type, with the right ID and add onto the current amount of certain items count
		int currentAmount = _itemsList [id];
		// The quest check receives the new total, not the amount just added.
		GameManager.instance.questManager.CheckForRequirement (Quest.RequirementTypes.COLLECT, id, currentAmount, true);//assignAmount = true

		if (_isShowingInventory) {
		
			GameManager.instance.uiManager.UpdateInventory (_rows);
			ResetNavigation (true);
		
		}

		string newItemNameText = "Received Item: " + GameManager.instance.itemManager.itemsList [id].itemName + " (" + amount + ")";
		GameManager.instance.uiManager.UIConsole (newItemNameText, Color.white);

	}

	public void RemoveItem(int id, int amount = 1)
	{

		if (_itemsList.ContainsKey (id) && _itemsList[id] >= amount) {

			_itemsList [id] -= amount;
			
			// Example: holding 2 of id 4, RemoveItem(4, 2) empties the count, frees its slot and
			// drops the key; asking for 3 would change nothing.
			if (_itemsList [id] == 0) {
			
				RemoveFromInventorySlot (id);
				_itemsList.Remove (id);
			
			}

		}

		if (_isShowingInventory) {
			
			GameManager.instance.uiManager.UpdateInventory (_rows);
			ResetNavigation (true);
			
		}

		string removeItemNameText = "Item Removed: " + GameManager.instance.itemManager.itemsList [id].itemName + " (" + amount + ")";
		GameManager.instance.uiManager.UIConsole (removeItemNameText, Color.white);
		
	}

	public Item GetItem(int id)
	{

		Item requiredItem = null;

		// Returns the ItemManager's Item only for ids currently held; otherwise, or if that lookup
		// throws, null.
		try {
			if (_itemsList.ContainsKey (id)) {
				requiredItem = GameManager.instance.itemManager.itemsList[id];
			}
		} catch (System.Exception) {

			requiredItem = null;
		}


		return requiredItem;
	}

	/// <summary>
	/// Returns the live dictionary, so callers that change it change the inventory itself.
	/// </summary>
	public Dictionary<int, int> itemsList {
		get {
			return _itemsList;
		}
	}

	public int[][] inventorySlots {
		get {
			return _inventorySlots;
		}
	}

	public GameObject[][] inventoryItem {
		get {
			return _inventoryItem;
		}
	}
}
