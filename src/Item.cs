/*
 * Gives an item object its in-world behaviour as a dropped loot pickup, plus hooks for using it.
 * SetDropAsLoot marks it as loot, stores its position and attaches a drop particle tinted by
 * rarity. While the game is not paused, Update then bobs it. When a PlayerBehaviour touches the
 * loot, the item passes its referenceID to the player, plays the pickup feedback and destroys
 * itself. UseItem is an empty virtual hook for subclasses, and ShowUseFeedback plays useEffect on
 * the player. Rarity tints come from GameManager.instance.itemManager.
 */
using UnityEngine;

public class Item : MonoBehaviour {
/* Enumerators */
	public enum ItemTypes
	{
		GEM,
		STAT,
		BASICPOTION,
		POTION,
		WEAPON,
		SHIELD,
		UPGRADE,
	}
	public enum RarityTypes
	{
		COMMON,
		UNCOMMON,
		RARE,
		LEGENDARY,
		GODLY,
	}
/* Public Attributes */
	[Header("Name of item")]
	public string itemName;
	[Header("Item Description")]
	[TextArea(2, 5)] // Minimum and maximum lines of text area
	public string description = "This is a description of ";
/* Basic Item Properties */
	[Header("Item properties")]
	[Tooltip("Whether the item is usable")]
	public bool isUsable = false;
	[Tooltip("Whether it is a quest item")]
	public bool isQuestItem = false;
	[Tooltip("Effect when item is used")]
	public ParticleSystem useEffect;

	[Tooltip("The item ID")]
	public int referenceID;
/* Private Attributes */
	private bool _isLootDrop = false;
	/// <summary>
	/// Set only by SetDropAsLoot. Float reads only its x and z, and Float runs only after
	/// _isLootDrop is set, so the initial zero vector is never used.
	/// </summary>
	private Vector3 _position = new Vector3();

	public RarityTypes rarityType;
	public ItemTypes itemType;
/* Private Methods */	
	void Update () {
		if ( _isLootDrop && !GameManager.instance.IsPaused ) 	this.Float();
	}
	void OnTriggerEnter2D (Collider2D col) {
		// Non-loot items ignore every trigger, and so do colliders without a PlayerBehaviour.
		if ( _isLootDrop && col.gameObject.GetComponent<PlayerBehaviour>() ) {
			PlayerBehaviour player = col.gameObject.GetComponent<PlayerBehaviour>();
			player.PickItem(this.referenceID);
			
			// Runs before Destroy. The pickup particle is instantiated without a parent, so it
			// stays after this object is gone.
			this.PickItem();
			Destroy(gameObject);
		}
	}
	
	// This method is virtual meaning that it may or may not be Overridden to be customized for derived classes 
	public virtual void UseItem() {}
	
	public void PickItem() {
		GameObject particle = Resources.Load<GameObject>("FeedbackParticles/Particle_itemPickup");
		GameObject newParticle = Instantiate(particle, new Vector3(transform.position.x, transform.position.y, -1 ),Quaternion.identity);
		newParticle.GetComponent<ParticleSystem>().startColor = GameManager.instance.itemManager.GetRarityColor(this.rarityType);
		
		newParticle.GetComponent<DestroyBehaviour>().SetDestroyProperties(DestroyBehaviour.DestroyTypes.PARTICLEFADE, 1f, 0f);
		GameManager.instance.audioManager.PlaySound("Pickup");
	}
	
	private void Float () {
		float amplitude = 0.01f; // Height of the object float
		float speed = 5.0f;
		
		float posY = transform.position.y;
		// The sine offset is added to the current y, not to a stored base y, so each frame's
		// offset builds on the last. For example, a frame where sin(5t) is 1 moves the item up
		// 0.01. x and z are reset to _position every frame.
		float newY = posY + (amplitude * Mathf.Sin (speed * Time.time));
		Vector3 newPosition = new Vector3 (_position.x, newY, _position.z);
		transform.position = newPosition;
	}
	public void SetDropAsLoot() {
		_isLootDrop = true;
		_position = transform.position;
		
		GameObject particle = Resources.Load<GameObject>("FeedbackParticles/Particle_ItemDrop");
		GameObject newParticle = Instantiate(particle, new Vector3(transform.position.x, transform.position.y, -1 ),Quaternion.identity);
		newParticle.GetComponent<ParticleSystem>().startColor = GameManager.instance.itemManager.GetRarityColor(this.rarityType);
		
		// Each direct child of the spawned drop effect gets the same rarity tint, and each child
		// must carry a ParticleSystem. The parenting that follows makes the whole effect move with
		// the floating item and be destroyed with it.
		foreach(Transform child in newParticle.transform) {
			if (child.gameObject != this.gameObject) {
				child.gameObject.GetComponent<ParticleSystem>().startColor = GameManager.instance.itemManager.GetRarityColor(this.rarityType);
			}
		}
		
		// Child the particle
		newParticle.transform.parent = gameObject.transform;
	}
	public void ShowUseFeedback() {
		// useEffect must be assigned. The copy spawns at the player's position and is parented to
		// the player so it follows them. It then gets a DestroyBehaviour added at runtime so it
		// can be set to fade.
		ParticleSystem newParticle = Instantiate(useEffect, GameManager.instance.player.transform.position, Quaternion.identity);
		// Assign the particle to the player layer
		newParticle.gameObject.transform.SetParent(GameManager.instance.player.transform);
		// Add a destroy component
		newParticle.gameObject.AddComponent<DestroyBehaviour>();
		newParticle.gameObject.GetComponent<DestroyBehaviour>().SetDestroyProperties(DestroyBehaviour.DestroyTypes.PARTICLEFADE, 1f, 1f);
	}
}
