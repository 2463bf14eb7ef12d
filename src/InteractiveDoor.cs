/*
 * Door that opens only when the player's inventory holds referenceID as an item key, then fades
 * away; without that key a tracker message is shown.
 */
using UnityEngine;

public class InteractiveDoor : InteractiveObject {

	[Header("Door feedback colour")]
	public Color doorColor;

	protected override void Use()
	{
		if(GameManager.instance.player.inventory.itemsList.ContainsKey(referenceID))
		{
			GameManager.instance.uiManager.UpdateTracker(_objectName + " Opens" , true);
			// Blocks further Use calls while the door fades.
			_canInteract = false;
			ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
			particle.Stop();

			gameObject.AddComponent<DestroyBehaviour>();
			GetComponent<DestroyBehaviour>().SetDestroyProperties(DestroyBehaviour.DestroyTypes.SPRITEFADE,0,1);
			GameManager.instance.uiManager.ShowInteractionPopUp(false,"Interact");
		}
		else
		{
			GameManager.instance.uiManager.UpdateTracker("You do not possess the required key to open " + _objectName , true);
		}
	}

	protected override void ShowCollectibleParticle()
	{
		base.ShowCollectibleParticle ();

		// The base method has just spawned the feedback particle as a child, so this finds it and
		// tints it.
		ParticleSystem particle = GetComponentInChildren<ParticleSystem>();
		particle.startColor = doorColor;
	}
		
}
