/*
 * Closing this panel also closes the player's inventory before list removal.
 */
using UnityEngine;

public class InterfaceInventory : InterfacePanel {

	public override void RemovePanel()
	{
		GameManager.instance.player.GetComponent<Inventory> ().ShowInventory (false);
		base.RemovePanel ();
	}
		
}
