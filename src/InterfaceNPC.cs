/*
 * Closing ends the current NPC's dialogue, then removes the panel.
 */
using UnityEngine;

public class InterfaceNPC : InterfacePanel {

	public NPCBehaviour currentNPC;

	public override void RemovePanel()
	{
	
		currentNPC.ActivateDialogue (false);

		base.RemovePanel ();
	
	}
		
}
