/*
 * Closing clears the NPC options panel before the base removal.
 */
using UnityEngine;

public class InterfaceUpgrade : InterfacePanel {

	public override void RemovePanel()
	{

		GameManager.instance.uiManager.ClearNPCOptionsPanel ();

		base.RemovePanel ();
	}

}
