/*
 * Turns a reward type string and an amount into a player reward. Gems and items both go into the
 * player's inventory by item ID, and stats raise the player's maximum health.
 */
using UnityEngine;

public class RewardManager : MonoBehaviour {

	public rewardTypes rewardType;
	
	void Awake () {
		// Registers itself with GameManager in Awake, so that other code can reach it during
		// Start.
		GameManager.instance.rewardManager = this;
	}
	
	/// <summary>
	/// Only "GEM", "STAT" and "ITEM" are matched. Any other string keeps the previous rewardType
	/// and grants that type again.
	/// </summary>
	public void UpdateRewardType(string type, int itemID, int amount) {
		switch (type) {
			case "GEM":
				rewardType = rewardTypes.GEMS;
				break;
			case "STAT":
				rewardType = rewardTypes.STATS;
				break;
			case "ITEM":
				rewardType = rewardTypes.ITEMS;
				break;
		}
		
		GetReward(rewardType, itemID, amount);
	}
	
	private void GetReward(rewardTypes type, int id, int amount) {
		switch (type) {
			case rewardTypes.GEMS:
				UpdatePlayerInventory(id, amount);
				break;
			
			case rewardTypes.STATS:
				// The item ID is ignored here, and amount is the increase to maximum health.
				GameManager.instance.player.AddMaxHealth(amount);
				break;
			
			case rewardTypes.ITEMS:
				UpdatePlayerInventory(id, amount);
				break;
		}
	}
	
	private void UpdatePlayerInventory(int id, int amount) {
		Inventory playerInventory = GameManager.instance.player.inventory;
		playerInventory.AddItem(id, amount);
	}

	public enum rewardTypes {GEMS, STATS, ITEMS};
}
