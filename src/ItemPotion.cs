/*
 * Item subclass that heals the player by restoreAmount when used, consumes one unit from the
 * Inventory, and reports the result in the UI console.
 */
using UnityEngine;

public class ItemPotion : Item {
	[Tooltip("Amount of health to restore")]
	public int restoreAmount = 1;
	
	public override void UseItem () {
		PlayerBehaviour player = GameManager.instance.player;
		
		// At full health nothing is consumed or played, and only the red console message appears.
		if (player.CurrentHealth < player.MaxHealth) {
			GameManager.instance.audioManager.PlaySound("Potion");
			player.RestoreLife(restoreAmount);
			// Removes one unit by referenceID only after the heal has been applied.
			player.GetComponent<Inventory>().RemoveItem(this.referenceID, 1);
			
			// Only BASICPOTION items refresh the potion tracker.
			if (this.itemType == ItemTypes.BASICPOTION) {
				// Update Potion if possible
				GameManager.instance.uiManager.UpdatePotionTracker(referenceID);
			}

			GameManager.instance.uiManager.UIConsole("[Heal] Restored " + restoreAmount + " Health Point(s)", Color.green);
			ShowUseFeedback();
		} else {
			GameManager.instance.uiManager.UIConsole("Health is currently full, unable to use " + this.itemName, Color.red);
		}
	}
}
