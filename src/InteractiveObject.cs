/*
 * Pickup-style world object: while a collider carrying PlayerBehaviour is inside its trigger, it
 * shows a prompt, and Submit runs Use. Use adds referenceID to the player's inventory, tells the
 * Item component it was picked, plays a sound and destroys the object; subclasses override Use and
 * the particle setup.
 */
using UnityEngine;

public class InteractiveObject : MonoBehaviour {

	[Tooltip("The particle to show that this item is interactable.")]
	public ParticleSystem interactableFeedback;

	public NPCBehaviour.InteractionTypes interactionType = NPCBehaviour.InteractionTypes.COLLECT;

	public int referenceID;

	protected string _objectName;
	protected string interactionPopUpText;
	protected bool _canInteract;

	void Start ()
	{
		ShowCollectibleParticle ();
		UpdateInteractionText ();
		
	}

	void Update ()
	{

		if (_canInteract) 
		{
		
			if (Input.GetButtonDown ("Submit")) 
			{
			
				Use ();
			
			}
		
		}
		
	}

	void OnTriggerEnter2D (Collider2D col)
	{

		PlayerBehaviour player = col.GetComponent<PlayerBehaviour> ();
	
		if (player) 
		{
		
			// Only this flag lets Update call Use, so leaving the trigger stops input from
			// reaching the object.
			_canInteract = true;
			GameManager.instance.uiManager.ShowInteractionPopUp (true, interactionPopUpText);
		
		}
		
	}

	void OnTriggerExit2D (Collider2D col)
	{
	
		PlayerBehaviour player = col.GetComponent<PlayerBehaviour> ();
		
		if (player) 
		{
			_canInteract = false;
			GameManager.instance.uiManager.ShowInteractionPopUp (false, "Interact");
		}
		
	}

	protected virtual void Use ()
	{
	
		GameManager.instance.player.GetComponent<Inventory> ().AddItem (referenceID);
		// Requires an Item component on the same object.
		GetComponent<Item> ().PickItem ();

		GameManager.instance.uiManager.ShowInteractionPopUp (false, "Interact");

		GameManager.instance.audioManager.PlaySound ("Pickup");

		Destroy (this.gameObject);
		
	}

	protected virtual void ShowCollectibleParticle()
	{
	
		// Spawned a quarter unit below the object and parented to it, so it moves and is destroyed
		// with it.
		ParticleSystem particle = Instantiate (interactableFeedback, transform.position + (Vector3.down *0.25f), transform.rotation);
		particle.gameObject.transform.parent = transform;

	}

	protected void UpdateInteractionText ()
	{
	
		_objectName = name;

		if (GetComponent<Item> ()) 
		{

			// An Item component's referenceID replaces the one set in the Inspector.
			referenceID = GetComponent<Item> ().referenceID;
				
		}

		switch (interactionType) 
		{
		case NPCBehaviour.InteractionTypes.TALK:
		
			interactionPopUpText = "Talk";

			break;

		case NPCBehaviour.InteractionTypes.INTERACT:
			
			interactionPopUpText = "Interact";

			break;

		case NPCBehaviour.InteractionTypes.SEARCH:
			
			interactionPopUpText = "Search";

			break;
		case NPCBehaviour.InteractionTypes.DIG:
			
			interactionPopUpText = "Dig";

			break;
		case NPCBehaviour.InteractionTypes.COLLECT:
			
			interactionPopUpText = "Collect";

			break;
		default:
			break;
		}

		// Example: a SEARCH object named Chest shows Search - Chest.
		interactionPopUpText = interactionPopUpText + " - " + _objectName;
	
	}
		
}
