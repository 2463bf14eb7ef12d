/*
 * Runs an NPC the player can talk to. Trigger enter and exit toggle _canInteract and the
 * interaction popup. While unpaused, Update polls Submit, which opens the dialogue through
 * ActivateDialogue. Opening puts the UI in interface mode, shows the NPC panel and reports a TALK
 * requirement to the quest manager. It also shows any special option and lists quests. Three
 * serialized lists of quest IDs (available, returnable, in progress) are changed through
 * UpdateQuestList and ChangeQuestList, and each change recomputes the flags and the floating quest
 * mark. Awake creates the mark before Start first reads the lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class NPCBehaviour : MonoBehaviour{
	public enum InteractionTypes
	{
		TALK,
		INTERACT,
		SEARCH,
		DIG,
		COLLECT,
	}
	public enum NPCOptions
	{
		STORE,
		UPGRADE,
		NONE
	}
/* Public Attributes */
	[Header("NPC Identification")]
	[Tooltip("NPC ID to reference its required information")]
	public int referenceID;
	public string characterName;
	[Header("NPC Ability")]
	public NPCOptions npcOption = NPCOptions.NONE;
	[Header("NPC Interaction")]
	[TextArea(5, 10)]
	public string interactionText;

/* Private Attributes */
	private string _interactionPopUpText;
	public InteractionTypes interactionType;
	
	/// <summary>
	/// True while the player is in range and the dialogue is closed; ActivateDialogue flips it with
	/// _isInteracting.
	/// </summary>
	private bool _canInteract = false;
	private bool _isInteracting = false; // When within range
	
	private Animator _animator;
	
	private GameObject _questMark;

	[SerializeField] // Serilize private field
	private List<int> _availableQuests = new List<int>();
	[SerializeField] // Serilize private field
	private List<int> _returnableQuests = new List<int>();
	[SerializeField] // Serilize private field
	private List<int> _progressQuests = new List<int>();
	
	private bool _hasQuestAvailable = false;
	private bool _hasQuestCompleted = false;
	private bool _hasQuestInProgress = false;
	
	void Awake () {
		InitializeNPCSettings();
	}
	void Start() {
		this.UpdateInteractionText();
		CheckQuestAvailability();
	}
	void Update() {
		if ( !GameManager.instance.IsPaused) {
			// CheckInteraction acts only on _canInteract, so Submit cannot reopen the dialogue
			// while it is already open.
			if (_canInteract || _isInteracting) CheckInteraction();
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		if ( col.gameObject.tag == "Player") {
			_canInteract = true;
			if(_animator) _animator.SetBool("canInteract", true);
			
			GameManager.instance.uiManager.ShowInteractionPopUp(true, _interactionPopUpText);
		}
	}
	void OnTriggerExit2D(Collider2D col) {
		if ( col.gameObject.tag == "Player") {
			_canInteract = false;
			if(_animator) _animator.SetBool("canInteract", false);
			
			GameManager.instance.uiManager.ShowInteractionPopUp(false, "Interact");
		}
	}
	void CheckInteraction() {
		// Submit is also ignored while uiManager.isOptionMode is set.
		if (_canInteract && Input.GetButtonDown("Submit") && !GameManager.instance.uiManager.isOptionMode) {
			ActivateDialogue(true);
		}
	}
	public void ActivateDialogue(bool activate) {
		if (activate) {
			GameManager.instance.uiManager.isInterfaceMode = true;
			if(_animator) {
				_animator.SetBool("isInteracting", true);
				_animator.SetBool("canInteract", false);
			}
			
			_isInteracting = true;
			// Clearing this stops later Submit presses from reopening the dialogue until it is
			// closed.
			_canInteract = false;
			
			GameManager.instance.uiManager.ShowNPCPanel(true, this.gameObject, interactionText);
			GameManager.instance.uiManager.ShowInteractionPopUp(false, "Interact");
			// Opening the dialogue is the talk that TALK requirements on this NPC wait for.
			GameManager.instance.questManager.CheckForRequirement(Quest.RequirementTypes.TALK, referenceID);
			
			// Check if NPC has any special option
			if (npcOption != NPCOptions.NONE) {
				// Display NPC special option
				GameManager.instance.uiManager.UpdateNPCOptions(npcOption);
			}
			
			// Update Quest List
			UpdateUIQuestOptions();
			
		} else {
			GameManager.instance.uiManager.isInterfaceMode = false;
			if(_animator) {
				_animator.SetBool("isInteracting", false);
				_animator.SetBool("canInteract", true);
			}
			
			_isInteracting = false;
			// Closing makes the NPC interactable again and restores the popup built in Start.
			_canInteract = true;
			
			GameManager.instance.uiManager.ShowNPCPanel(false, null, "Hello!");
			GameManager.instance.uiManager.ShowInteractionPopUp(true, _interactionPopUpText);
		}
	}
	/// <summary>
	/// Close then open rebuilds the panel, the options and the sorted quest lists from current
	/// state, and reports the TALK requirement again.
	/// </summary>
	public void RestartDialogue() {
		this.ActivateDialogue(false);
		this.ActivateDialogue(true);
	}
/* Quest Methods */
	private void InitializeNPCSettings() {
		// The Animator is optional, and every later use is null-checked.
		if ( this.GetComponent<Animator>() ) _animator = this.GetComponent<Animator>();
		
		CreateQuestMark();
	}
	/// <summary>
	/// Builds the popup label from the verb and characterName. For example, TALK with characterName
	/// "Guard" gives "Talk - Guard".
	/// </summary>
	private void UpdateInteractionText() {
		switch (this.interactionType) {
			case InteractionTypes.TALK:
				_interactionPopUpText = "Talk";
				break;
			case InteractionTypes.INTERACT:
				_interactionPopUpText = "Interact";
				break;
			case InteractionTypes.SEARCH:
				_interactionPopUpText = "Search";
				break;
			case InteractionTypes.DIG:
				_interactionPopUpText = "Dig";
				break;
			case InteractionTypes.COLLECT:
				_interactionPopUpText = "Collect";
				break;
			default:
				break;
		}
		_interactionPopUpText = _interactionPopUpText + " - " + characterName;
	}
	private void CreateQuestMark() {
		_questMark = new GameObject();
		_questMark.AddComponent<SpriteRenderer>();
		_questMark.name = "Quest Mark";
		_questMark.GetComponent<SpriteRenderer>().sortingLayerName = "Effects";
		_questMark.transform.parent = this.gameObject.transform;
		// Places the mark above the NPC by the height of its sprite bounds, so the NPC needs a
		// SpriteRenderer with a sprite. For example, a sprite 2 units tall puts the mark 2 units
		// above the NPC's position.
		_questMark.transform.position = gameObject.transform.position + new Vector3( 0, GetComponent<SpriteRenderer>().sprite.bounds.size.y, 0 );
	}
	private void CheckQuestAvailability() {
		_hasQuestAvailable 		= _availableQuests.Count > 0;
		_hasQuestCompleted 		= _returnableQuests.Count > 0;
		_hasQuestInProgress	 	= _progressQuests.Count > 0;
		
		UpdateQuestFeedbacks();
	}
	
	private void UpdateQuestFeedbacks() {
		// Order of priority: a returnable quest wins, then available quests, then in-progress
		// quests, and otherwise the mark is hidden.
		_questMark.SetActive(true);
		if (_hasQuestCompleted) { // Yellow
			_questMark.GetComponent<SpriteRenderer>().sprite = GameManager.instance.uiManager.GetQuestMarker("CompletedQuest");
		} else if (_hasQuestAvailable) {
			int currentRepeatableCount = 0;
			for(int i = 0; i < _availableQuests.Count; i++ ) {
				int questID = _availableQuests[i];
				if (GameManager.instance.questManager.GetQuestInformation(questID, "type") == "repeatable" ) currentRepeatableCount += 1;
			}
			// The repeatable marker appears only if every available quest is repeatable. For
			// example, with 2 available and 1 repeatable, the count 1 differs from 2, so the
			// NewQuest marker appears.
			if (currentRepeatableCount == _availableQuests.Count) { // Cyan
				_questMark.GetComponent<SpriteRenderer>().sprite = GameManager.instance.uiManager.GetQuestMarker("RepeatableQuest");
			} else { // Blue
				_questMark.GetComponent<SpriteRenderer>().sprite = GameManager.instance.uiManager.GetQuestMarker("NewQuest");
			}
		} else if(_hasQuestInProgress) {
			_questMark.GetComponent<SpriteRenderer>().sprite = GameManager.instance.uiManager.GetQuestMarker("InProgressQuest");
		} else {
			_questMark.SetActive(false);
		}
	}
	/// <summary>
	/// questList is meant to be one of this NPC's lists, as returned by the getters. Add keeps
	/// duplicates, while Remove drops only the first match and ignores an absent ID.
	/// </summary>
	public void UpdateQuestList(List<int> questList, int questID, bool addToList = true) {
		if (addToList) {
			questList.Add(questID);
		} else {
			questList.Remove(questID);
		}
		CheckQuestAvailability();
	}
	/// <summary>
	/// Moves one ID between lists, for example from available to in progress, and refreshes the
	/// mark once.
	/// </summary>
	public void ChangeQuestList(List<int> fromList, List<int> toList, int questID) {
		fromList.Remove(questID);
		toList.Add(questID);
		
		CheckQuestAvailability();
	}
	public List<int> GetAvailableQuestList {
		get { 
			// Each getter sorts descending and replaces the field with a new list. For example,
			// [3, 7, 5] becomes [7, 5, 3]. A list obtained earlier no longer tracks the field
			// after this.
			_availableQuests = _availableQuests.OrderByDescending(x => x).ToList<int>();
			return _availableQuests;
		}
	}
	public List<int> GetReturnableQuestList {
		get { 
			_returnableQuests = _returnableQuests.OrderByDescending(x => x).ToList<int>();
			return _returnableQuests;
		}
	}
	public List<int> GetProgressQuestList {
		get { 
			_progressQuests = _progressQuests.OrderByDescending(x => x).ToList<int>();
			return _progressQuests;
		}
	}
	private void UpdateUIQuestOptions () {
		UIManager ui = GameManager.instance.uiManager;
		// Passes the lists to the UI in order (returnable, available, in progress), then starts
		// navigation over them.
		ui.UpdateNPCQuestList( this.GetReturnableQuestList );				// Return
		ui.UpdateNPCQuestList( this.GetAvailableQuestList );				// Accept
		ui.UpdateNPCQuestList( this.GetProgressQuestList );					// Inprogress
		ui.StartNPCNavigation(true);
	}
}
