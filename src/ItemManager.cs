/*
 * Registers itself as GameManager.instance.itemManager in Awake. It then loads every Item under
 * the Resources "Items" folder into a dictionary keyed by referenceID, and overwrites each item's
 * itemName with its uppercased object name. GetRarityColor gives the tint that item particles use.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour {
/* Private Attributes */
	private Dictionary<int, Item> _itemsList = new Dictionary<int, Item>();

	void Awake() {
		GameManager.instance.itemManager = this;
		
		this.LoadAllItems();
	}
/* Public Methods */	
	public Dictionary<int, Item> itemsList {
		get { return _itemsList; }
	}
/* Private Methods */
	private void LoadAllItems () {
		Item[] itemList = Resources.LoadAll<Item>("Items");
		// Dictionary.Add throws on a repeated key, so every item asset needs a distinct
		// referenceID.
		foreach (Item item in itemList) _itemsList.Add(item.referenceID, item);
		
		this.InitializeItemInformation();
	}
	private void InitializeItemInformation () {
		foreach (Item item in itemsList.Values) {
			// Overwrites any inspector itemName with the object name in upper case. For example,
			// an asset named "Potion" gets itemName "POTION".
			item.itemName = item.name.ToUpper();
		}
	}
	public Color GetRarityColor(Item.RarityTypes rarity) {
		// COMMON matches no case and keeps this white.
		Color newColor = Color.white;
		switch(rarity) {
			case Item.RarityTypes.UNCOMMON:
				newColor = Color.green;
				break;
			case Item.RarityTypes.RARE:
				newColor = Color.cyan;
				break;				
			case Item.RarityTypes.LEGENDARY:
				newColor = Color.magenta;
				break;
			case Item.RarityTypes.GODLY:
				newColor = new Color(1.0f, 0.8f, 0.0f, 1.0f); // Orange color
				break;
			default:
				break;
		}
		return newColor;
	}
}
