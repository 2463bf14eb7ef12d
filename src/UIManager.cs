using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user interface manager. Handles all of the user interface functions
/// and works on few of the mechanisms as well,
/// such as pausing the game and navigated menu functions
/// </summary>

public class UIManager : MonoBehaviour
{
    /// <summary>
    /// The user interface canvas
    /// </summary>
    private GameObject _interfaceCanvas;

    /// <summary>
    /// The current interacted NPC
    /// </summary>
    [Tooltip("The current interacted NPC")]
    [Header("NPC")]
    public GameObject npcCurrent;

    /// <summary>
    /// NPC Dialogue layout interface variables
    /// </summary>
    private GameObject _npcPanel;
    private Text _npcDialogue;
    private Text _npcName;
    private GameObject _npcQuestList;
    private GameObject _npcRewardList;
    private GameObject _npcOptionPanel;

    /// <summary>
    /// The quest button prefab
    /// </summary>
    [Tooltip("The quest button prefab")]
    public GameObject npcQuestButton;

    /// <summary>
    /// The view item reward for quest
    /// </summary>
    public GameObject npcRewardItem;

    /// <summary>
    /// Player Interaction Feedback Variables
    /// </summary>
    private GameObject _interactionFeedback;
    private Text _interactionFeedbackText;

    /// <summary>
    /// Check if the player is not involved in Interface type action
    /// </summary>
    [Tooltip("Check if the player is not involved in Interface type action")]
    [Header("Interface")]
    public bool isInterfaceMode;
    public bool isOptionMode;

    /// <summary>
    /// The player heart image.
    /// Takes the sprite for the heart prefab
    /// </summary>
    [Header("The Heart Prefab")]
    public GameObject heartPrefab;
    public GameObject emptyPrefab;
    private GameObject _heartPanel; // The player heart image panel
    private GameObject _emptyHeartPanel; // The player lost heart image panel
    private GameObject _questTrackerPanel;
    private GameObject _requirementUpdaterPanel;
    private GameObject _inventoryPanel;
    private GameObject _inventoryDescriptions;
    private GameObject _console;
    private GameObject _potionTracker;
    private GameObject _comboTracker;
    private GameObject _comboCastFeedback;
    private GameObject _pausePanel;
    private GameObject _deathFeedback;
    private GameObject _winFeedback;
    private GameObject _lowHealthFeedback;
    private GameObject _currentLowHealthFeedback;
    private GameObject _bossHealthFeedback;
    private GameObject _currentBossHealthFeedback;

    /// <summary>
    /// Quest marker sprites reference
    /// </summary>
    [Header("Quest marker sprites reference")]
    public List<Sprite> questMarksSprites = new List<Sprite>();

    /// <summary>
    /// A dictionary menu containing all the quest category markers
    /// and their index position within the marks sprite list index
    /// </summary>
    public Dictionary<string, int> questMarks = new Dictionary<string, int>();

    /// <summary>
    /// A list contanining the active game objects to navigate
    /// </summary>
    private List<GameObject> _navigationPanels = new List<GameObject>();

    /// <summary>
    /// A list containing the amount of hearts player has. It also
    /// displays that amount of heart as an image of heart
    /// </summary>
    private List<GameObject> _numOfLives = new List<GameObject>();

    /// <summary>
    /// A list containing the amount of lost hearts player has. It also
    /// displays that amount of heart as an image of heart
    /// </summary>
    private List<GameObject> _numOfEmptyHearts = new List<GameObject>();

    /// <summary>
    /// A list containing the number of combo counter images
    /// </summary>
    private List<GameObject> _comboCounter = new List<GameObject>();

    /// <summary>
    /// Awake is called first before start function is called.
    /// Sets the uiManager as the UIManager in GameManager class
    /// </summary>
    private void Awake()
    {
        // The manager registers itself with GameManager in Awake, so GameManager.instance must
        // already exist by then.
        GameManager.instance.uiManager = this;
        ReferenceAllInterfaceItems();
    }

    /// <summary>
    /// Update is called once per frame.
    /// Condition: Game Not Paused, Player Not Dead, Press cancel button
    /// Remove the UI panels
    /// </summary>
    private void Update()
    {
        //If the key is pressed (Pause)
        if (!GameManager.instance.player.Dead && Input.GetButtonDown("Cancel"))
        {
            DeactivateLatestPanel();
        }
    }

    /// <summary>
    /// Removes the latest UI Panel that was added
    /// </summary>
    public void DeactivateLatestPanel()
    {
        // Pausing is checked first, so the pause menu is handled by PauseGame(false) and not by
        // the navigation stack.
        if (!(GameManager.instance.IsPaused))
        {
            if (_navigationPanels.Count > 0)
            {
                // The top of the list is the most recently opened panel, so Cancel closes panels
                // in the reverse order they were opened. Each entry needs an InterfacePanel
                // component; GetComponent returns null otherwise and the next line throws.
                InterfacePanel panel = _navigationPanels[_navigationPanels.Count - 1].GetComponent<InterfacePanel>();
                panel.RemovePanel();
            }
            else
            {
                // Cancel with no panels open pauses the game. While paused, Cancel resumes instead
                // of closing anything.
                GameManager.instance.PauseGame();
            }
        }
        else
        {
            GameManager.instance.PauseGame(false);
        }
    }

    /// <summary>
    /// Shows the pause menu based on parameter given
    /// </summary>
    /// <param name="pause"></param>
    public void ShowPauseMenu(bool pause = true)
    {
        GameManager.instance.audioManager.PlaySound("ButtonSelect");
        if (pause)
        {
            // Each pause creates a fresh copy of the prefab. It is pushed onto the navigation
            // stack so Cancel and ShowPauseMenu(false) can find it.
            GameObject pauseMenu = Instantiate(_pausePanel);
            pauseMenu.transform.SetParent(_interfaceCanvas.transform, false);
            pauseMenu.AddComponent<InterfaceNavigator>();

            InterfaceNavigator navigator = pauseMenu.GetComponent<InterfaceNavigator>();
            GameObject menuHolder = pauseMenu.transform.GetChild(0).gameObject;

            foreach (RectTransform rect in menuHolder.transform)
            {
                // Only children with an Image become navigation selections. The menuHolder check
                // has no effect here, since iterating a transform yields only its children.
                if (rect.gameObject.GetComponent<UnityEngine.UI.Image>() && rect.gameObject != menuHolder)
                {
                    navigator.AddNavigationSelection(rect.gameObject);
                }
            }

            navigator.SetInterfaceType(InterfaceNavigator.InterfaceType.ROW);
            navigator.StartNavigation();

            _navigationPanels.Add(pauseMenu);
        }
        else
        {
            // Closing assumes the pause menu sits at index 0 of the navigation list. This holds
            // because pausing only happens when the list is empty, so the pause menu is the only
            // entry.
            Destroy(_navigationPanels[0]);
            _navigationPanels.RemoveAt(0);
        }
    }

    /// <summary>
    /// Adds the empty heart slots into the _numOfEmptyHearts list
    /// and visualizes it
    /// </summary>
    public void AddEmptyHeart()
    {
        GameObject emptyHeart = Instantiate(emptyPrefab);
        emptyHeart.transform.SetParent(_emptyHeartPanel.transform, false);
        _numOfEmptyHearts.Add(emptyHeart);
    }

    /// <summary>
    /// Adds the heart container into the _numOfLives list and
    /// visualizes it
    /// </summary>
    public void AddHeart()
    {
        GameObject heartImage = Instantiate(heartPrefab);
        heartImage.transform.SetParent(_heartPanel.transform, false);
        _numOfLives.Add(heartImage);
    }

    /// <summary>
    /// Removes the heart container from the _numOfLives list
    /// </summary>
    public void RemoveHeart()
    {
        // Calling this with no hearts left does nothing.
        if (_numOfLives.Count > 0)
        {
            GameObject heart = _numOfLives[_numOfLives.Count - 1];
            // Unparenting before Destroy takes the heart out of the layout in the same frame.
            // Destroy itself only takes effect at the end of the frame.
            heart.transform.SetParent(null, false);
            Destroy(heart);
            _numOfLives.Remove(heart);
        }
    }

    /// <summary>
    /// Initialize the player health and updates the interfaces
    /// </summary>
    /// <param name="health"></param>
    private void InitialisePlayerHealth(int health)
    {
        // Every heart gets a matching empty slot, so the empty panel shows the full capacity
        // behind the current hearts. For example, health 3 gives three hearts over three empty
        // slots.
        for (int i = 0; i < health; i++)
        {
            AddHeart();
            AddEmptyHeart();
        }
    }

    /// <summary>
    /// Clears up all the hearts in the interface (_numOfLives and _numOfEmptyHearts)
    /// </summary>
    private void Clear()
    {
        //Destroys the player heart image and removing from the list
        for (int i = 0; i < _numOfLives.Count; i++)
        {
            // Destroy is deferred to the end of the frame, so looping over the list and then
            // clearing it is safe here.
            Destroy(_numOfLives[i]);
        }
        _numOfLives.Clear();

        //Destroys the empty heart image and removing from the list
        for (int i = 0; i < _numOfEmptyHearts.Count; i++)
        {
            Destroy(_numOfEmptyHearts[i]);
        }
        _numOfEmptyHearts.Clear();
    }

    /// <summary>
    /// Resets the player health
    /// </summary>
    public void ResetPlayerHealth()
    {
        // Clearing first stops hearts from piling up on top of the ones already shown when health
        // is reset.
        Clear();
        InitialisePlayerHealth(GameManager.instance.initMaxHearts);
    }

    /// <summary>
    /// Reference all user interface items on Awake()
    /// </summary>
    private void ReferenceAllInterfaceItems()
    {
        // Every GameObject.Find call here needs its object active in the scene at Awake. Find
        // skips inactive objects and the member lookups that follow would throw. Panels are hidden
        // only afterwards, in InitializeInterfaceSettings.
        _interfaceCanvas = GameObject.Find("UserInterface");

        _npcPanel = GameObject.Find("NPC_Panel");
        _npcDialogue = GameObject.Find("NPC_Dialogue").GetComponent<Text>();
        _npcName = GameObject.Find("NPC_Name").GetComponent<Text>();
        _npcQuestList = GameObject.Find("QuestList");
        _npcRewardList = GameObject.Find("RewardsList");
        _interactionFeedback = GameObject.Find("Interaction_Feedback");
        _interactionFeedbackText = GameObject.Find("Interaction_FeedbackText").GetComponent<Text>();
        _heartPanel = GameObject.Find("Lives_Panel");
        _emptyHeartPanel = GameObject.Find("Empty_Lives_Panel");
        _questTrackerPanel = GameObject.Find("QuestTracker_Panel");
        _requirementUpdaterPanel = GameObject.Find("RequirementUpdater_Panel");
        _console = GameObject.Find("Console");
        _potionTracker = GameObject.Find("PotionTracker");
        _comboTracker = GameObject.Find("ComboTracker");

        // These are prefabs loaded from Resources. They are instantiated on demand, not placed in
        // the scene.
        _comboCastFeedback = Resources.Load<GameObject>("General UserInterface/SkillCastFeedback_Panel");
        _pausePanel = Resources.Load<GameObject>("General UserInterface/Pause_Panel");
        _deathFeedback = Resources.Load<GameObject>("General UserInterface/Death_Panel");
        _winFeedback = Resources.Load<GameObject>("General UserInterface/WinFeedback_Panel");
        _lowHealthFeedback = Resources.Load<GameObject>("General UserInterface/LowHealthFeedback_Panel");
        _bossHealthFeedback = Resources.Load<GameObject>("General UserInterface/BossHealth_Panel");

        // This must run after all lookups, because it deactivates panels that Find could no longer
        // locate.
        InitializeInterfaceSettings();
        InitializeQuestMarkers();
        InitializeComboTracker();
    }

    /// <summary>
    /// Initialize the combo tracker
    /// </summary>
    private void InitializeComboTracker()
    {
        // Combo slots are indexed by their child order under ComboTracker. Index 0 is the first
        // child.
        foreach (RectTransform rect in _comboTracker.transform)
        {
            _comboCounter.Add(rect.gameObject);
        }
    }

    /// <summary>
    /// Updates the combo counter based on index passed in
    /// </summary>
    /// <param name="counterIndex"></param>
    public void UpdateComboTracker(int counterIndex)
    {
        // counterIndex must be within the number of ComboTracker children, or the list indexer
        // throws.
        Image comboImage = _comboCounter[counterIndex].GetComponent<Image>();
        // This green tint with a 1.2 scale marks a filled slot. ResetComboTracker restores the
        // orange tint at a scale of 1.
        comboImage.color = new Color(0.6f, 1f, 0.4f, 1f);
        comboImage.transform.localScale = new Vector3(1.2f, 1.2f, 1f);
    }

    /// <summary>
    /// Resets the combo tracker based on index passed in
    /// </summary>
    /// <param name="counterIndex"></param>
    public void ResetComboTracker(int counterIndex)
    {
        Image comboImage = _comboCounter[counterIndex].GetComponent<Image>();
        comboImage.color = new Color(1f, 0.7f, 0.4f, 1f);
        comboImage.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Reset the all combo trackers
    /// </summary>
    public void ResetAllTracker()
    {
        for (int i = 0; i < _comboCounter.Count; i++)
        {
            ResetComboTracker(i);
        }
    }

    /// <summary>
    /// Instantiates the combo skill cast feedback text
    /// </summary>
    public void ShowComboSkillCast(string skillName)
    {
        GameObject comboFeedback = Instantiate(_comboCastFeedback);
        Text feedback = comboFeedback.GetComponentInChildren<Text>();

        //Rename the skill name as the text feedback
        feedback.text = skillName;
        comboFeedback.transform.SetParent(_interfaceCanvas.transform, false);

        //Destroys the game object after 1 second
        Destroy(comboFeedback, 1f);
    }

    /// <summary>
    /// Initialize the quest markers
    /// </summary>
    private void InitializeQuestMarkers()
    {   
        // Reference all the quest markers into the dictionary menu
        for(int i = 0; i < questMarksSprites.Count; i++)
        {
            // A marker name is tied to its position in questMarksSprites. Index 0 is NewQuest,
            // through to index 5 for Sign. Sprites beyond index 5 get no name, and a shorter list
            // leaves later names unregistered.
            switch(i)
            {
                case 0:
                    // Dictionary.Add throws on a duplicate key. This method must therefore run
                    // only once per instance.
                    questMarks.Add("NewQuest", i);
                    break;
                case 1:
                    questMarks.Add("CompletedQuest", i);
                    break;
                case 2:
                    questMarks.Add("InProgressQuest", i);
                    break;
                case 3:
                    questMarks.Add("RepeatableQuest", i);
                    break;
                case 4:
                    questMarks.Add("TickQuest", i);
                    break;
                case 5:
                    questMarks.Add("Sign", i);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Get the sprite of the quest marker based on the string of markerName
    /// </summary>
    /// <param name="markerName"></param>
    /// <returns></returns>
    public Sprite GetQuestMarker(string markerName)
    {
        // An unknown or unregistered marker name throws KeyNotFoundException.
        int index = questMarks[markerName];
        return questMarksSprites[index];
    }

    /// <summary>
    /// Initialize the interface settings. Set the visibility of the panels to false
    /// </summary>
    private void InitializeInterfaceSettings()
    {
        _npcPanel.SetActive(false);
        _interactionFeedback.SetActive(false);
    }

    /// <summary>
    /// Shows the interaction popup with feedbackText
    /// </summary>
    /// <param name="activate"></param>
    /// <param name="feedbackText"></param>
    public void ShowInteractionPopUp(bool activate, string feedbackText = "Interact")
    {
        // The text is assigned even when hiding, so the last hidden text stays until the next
        // call.
        _interactionFeedbackText.text = feedbackText;

        if (activate)
        {
            _interactionFeedback.SetActive(true);
        }
        else
        {
            _interactionFeedback.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the NPC interactable interface
    /// </summary>
    /// <param name="activate"></param>
    /// <param name="npc"></param>
    /// <param name="npcText"></param>
    public void ShowNPCPanel(
        bool activate,
        GameObject npc,
        string npcText = "Hello!")
    {
        GameManager.instance.audioManager.PlaySound("ButtonSelect");
        _npcDialogue.text = npcText;

        if (activate)
        {
            _npcPanel.SetActive(true);
            ShowRewardList(false);

            // The NPC must have an NPCBehaviour, or reading the name throws.
            npcCurrent = npc;    // Assign the npcCurrent variable (Used to set as dialogue trigger)
            _npcName.text = npcCurrent.GetComponent<NPCBehaviour>().characterName; // Access the character name in NPCBehaviour
            
            // The navigator and the InterfaceNPC are added only once and then reused, because the
            // NPC panel is a scene object that is hidden and shown, not destroyed.
            if(!(_npcPanel.GetComponent<InterfaceNavigator>()))
            {
                _npcPanel.AddComponent<InterfaceNavigator>();
                InterfaceNavigator navigator = _npcPanel.GetComponent<InterfaceNavigator>();
                navigator.SetInterfaceType(InterfaceNavigator.InterfaceType.COLUMN);
            }

            if(!(_npcPanel.GetComponent<InterfaceNPC>()))
            {
                _npcPanel.AddComponent<InterfaceNPC>();
            }
            _npcPanel.GetComponent<InterfaceNPC>().currentNPC = npc.GetComponent<NPCBehaviour>();

            // Each activation adds the panel again, with no check for an existing entry. Removal
            // below deletes only one occurrence.
            _navigationPanels.Add(_npcPanel);
        }
        else
        {
            // Destroy is deferred, so cleared buttons stay under the list until the end of the
            // frame.
            ClearNPCQuestList();
            // Hiding assumes the panel was shown at least once, since the navigator is only added
            // on activation. Otherwise this line throws.
            _npcPanel.GetComponent<InterfaceNavigator>().ResetNavigator();
            _npcPanel.SetActive(false);
            npcCurrent = null;
            
            if (_navigationPanels.Contains(_npcPanel))
            {
                _navigationPanels.Remove(_npcPanel);
            }
        }
    }

    /// <summary>
    /// Update the NPCQuestPanel based on the new text
    /// </summary>
    /// <param name="questText"></param>
    public void UpdateNPCQuestPanel(string questText = "So you think you are ready for this test?")
    {
        _npcDialogue.text = questText;
    }

    /// <summary>
    /// Updates the NPC options and spawns it in the NPC Panel
    /// </summary>
    /// <param name="npcOption"></param>
    public void UpdateNPCOptions(NPCBehaviour.NPCOptions npcOption)
    {
        //Instantiates a new quest button from the prefab
        GameObject button = Instantiate(npcQuestButton);
        // The button prefab needs a Text in its children, and the NPC panel must already have its
        // navigator from ShowNPCPanel.
        Text text = button.GetComponentInChildren<Text>();
                
        //Set the button as a child of the parent UI object
        button.AddComponent<OptionButtonBehaviour>();
        button.GetComponent<OptionButtonBehaviour>().SetType(npcOption);
        button.transform.SetParent(_npcQuestList.transform, false);
        button.name = "NPC Option";

        //Reference the child components
        _npcPanel.GetComponent<InterfaceNavigator>().AddNavigationSelection(button);

        //Set the title and image properties
        Sprite customMarker = null;
        // Options other than STORE and UPGRADE keep the prefab's text, and their marker is set to
        // null.
        switch(npcOption)
        {
            case NPCBehaviour.NPCOptions.STORE:
                text.text = "General Store";
                customMarker = GetQuestMarker("Sign");
                break;
            case NPCBehaviour.NPCOptions.UPGRADE:
                text.text = "Reinforce Equipment";
                customMarker = GetQuestMarker("Sign");
                break;
            default:
                break;
        }

        foreach(RectTransform r in button.transform)
        {
            // Only the first child named exactly "Image" gets the marker. It is activated in case
            // the prefab hides it.
            if(r.gameObject.name == "Image")
            {
                r.gameObject.SetActive(true);
                r.gameObject.GetComponent<Image>().sprite = customMarker;
                break;
            }
        }
    }

    /// <summary>
    /// Clears the NPC Options Panel
    /// </summary>
    public void ClearNPCOptionsPanel()
    {   
        // Unity's overloaded bool check also treats an already destroyed panel as absent, so
        // repeated calls do nothing.
        if(_npcOptionPanel)
        {
            isInterfaceMode = false;
            isOptionMode = false;
            GameManager.instance.audioManager.PlaySound("ButtonSelect");
            Destroy(_npcOptionPanel);
            _npcOptionPanel = null;
        }
    }

    /// <summary>
    /// Updates the NPC Quest list and spawns the quest panel
    /// </summary>
    /// <param name="questList"></param>
    public void UpdateNPCQuestList(List<int> questList)
    {
        //Take the quests of an NPC
        for (int i = 0; i < questList.Count; i++)
        {
            //Instantiates a new quest button from the prefab
            GameObject button = Instantiate(npcQuestButton);
            Text text = button.GetComponentInChildren<Text>();
            
            //Set the button as a child of the parent UI object
            button.transform.SetParent(_npcQuestList.transform, false);
            button.AddComponent<QuestButtonBehaviour>();
            // The button name carries the quest ID, which helps tell buttons apart in the
            // hierarchy.
            button.name = "QuestID #" + questList[i].ToString();

            //Reference the child components
            button.GetComponent<QuestButtonBehaviour>().SetID(questList[i]);
            // SetID must come before reading GetQuestHeader, since the header is looked up from
            // the ID.
            text.text = button.GetComponent<QuestButtonBehaviour>().GetQuestHeader;
            
            _npcPanel.GetComponent<InterfaceNavigator>().AddNavigationSelection(button);
        }
    }

    /// <summary>
    /// Clear the NPC Quest list
    /// </summary>
    private void ClearNPCQuestList()
    {
        //Destroys each button inside _npcQuestList object
        foreach (RectTransform r in _npcQuestList.transform)
        {
            Destroy(r.gameObject);
        }
    }

    /// <summary>
    /// True: it will start the interface navigation otherwise set interface navigator as false
    /// </summary>
    /// <param name="start"></param>
    public void StartNPCNavigation(bool start = true)
    {
        if (start)
        {
            // This assumes the navigator was added by ShowNPCPanel.
            _npcPanel.GetComponent<InterfaceNavigator>().StartNavigation();
        }
        else
        {
            _npcPanel.GetComponent<InterfaceNavigator>().SetNavigationAbility(false);
        }
    }

    /// <summary>
    /// Updates the NPC reward list
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="amount"></param>
    public void UpdateNPCRewardList(int itemID, int amount)
    {
        ShowRewardList(true);
        GameObject rewardItem = Instantiate(npcRewardItem);
        Image quantityImage = null;
        Text quantityText = rewardItem.GetComponentInChildren<Text>();
        
        // GetComponentsInChildren includes the root's own Image. The loop keeps the last non-root
        // Image as the icon.
        Image[] images = rewardItem.GetComponentsInChildren<Image>();

        foreach (Image image in images)
        {
            if (image.gameObject != rewardItem)
            {
                quantityImage = image;
            }
        }

        rewardItem.transform.SetParent(_npcRewardList.transform, false);
        
        // An unknown itemID leaves the prefab's default icon and outline, but the entry is still
        // added.
        if (GameManager.instance.itemManager.itemsList.ContainsKey(itemID))
        {
            Item item = GameManager.instance.itemManager.itemsList[itemID];
            quantityImage.sprite = item.gameObject.GetComponent<SpriteRenderer>().sprite;
            quantityImage.color = item.gameObject.GetComponent<SpriteRenderer>().color;
            rewardItem.GetComponent<Outline>().effectColor = GameManager.instance.itemManager.GetRarityColor(item.rarityType);
        }

        // A single reward hides the count text. Two or more show a label such as "x3".
        if (amount > 1)
        {
            quantityText.text = "x" + amount.ToString();
        }
        else
        {
            quantityText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Show the reward if it exits and dismiss anything otherwise
    /// </summary>
    /// <param name="show"></param>
    public void ShowRewardList(bool show = true)
    {
        if(show)
        {
            // The reward list's parent is toggled so its surrounding frame shows or hides with it.
            _npcRewardList.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            ClearNPCRewardList();
            _npcRewardList.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Clears the NPC reward list
    /// </summary>
    private void ClearNPCRewardList()
    {
        //Destroy each reward item
        foreach (RectTransform r in _npcRewardList.transform)
        {
            Destroy(r.gameObject);
        }
    }

    /// <summary>
    /// Adds the questTracker and create a UI tracking panel
    /// </summary>
    /// <param name="questID"></param>
    /// <param name="name"></param>
    public void AddQuestTracker(int questID, string name)
    {
        // Variable references
        GameObject trackerObject = Resources.Load<GameObject>("Quest/IndividualQuestPanel");

        // Instantiate a quest tracker panel in the quest tracker panel
        GameObject trackerPanel = Instantiate(trackerObject);
        Text trackerTitle = trackerPanel.GetComponentInChildren<Text>();

        trackerPanel.transform.SetParent(_questTrackerPanel.transform, false);
        trackerTitle.text = name;

        // Add the panel into the list containing the panels with questID
        // to reference the panel easily with the questID
        GameManager.instance.questManager.AddTrackerPanel(questID, trackerPanel);
    }

    /// <summary>
    /// Adds the requirements into the quest tracking panel
    /// </summary>
    /// <param name="questID"></param>
    /// <param name="objective"></param>
    /// <param name="requirementTracker"></param>
    /// <param name="requirementAmount"></param>
    public void AddTrackerRequirements(int questID, string objective, Quest requirementTracker, int requirementAmount = 0)
    {
        // Variable references
        GameObject trackerPanel = GameManager.instance.questManager.GetTrackerPanel[questID];
        GameObject amountTextObject = Resources.Load<GameObject>("Quest/Amount Text");

        // Instantiates the amount text feedback to show
        GameObject amountText = Instantiate(amountTextObject);
        amountText.name = "Amount Text";
        Text textContainer = amountText.GetComponent<Text>();

        // The TimerRequirement requirement type outputs a feedback in the tracking panel in different format
        if (requirementTracker.requirementType == Quest.RequirementTypes.TIMER)
        {
            GameObject trackerTextObject = trackerPanel.GetComponentInChildren<Text>().gameObject;
            // Timer quests nest the amount text under the panel title at size 20. No "0/N" text is
            // set for them.
            amountText.transform.SetParent(trackerTextObject.transform, false);
            amountText.GetComponent<Text>().fontSize = 20;
        }
        else
        {
            GameObject forRequirementObject = Resources.Load<GameObject>("Quest/Requirement");
            GameObject requireText = Instantiate(forRequirementObject);
            requireText.transform.SetParent(trackerPanel.transform, false);
            Text missionRequire = requireText.GetComponentInChildren<Text>();
            missionRequire.text = objective;
            amountText.transform.SetParent(requireText.transform, false);
            // Count requirements start at "0/N". For example, a requirement of 5 shows "0/5".
            textContainer.text = "0/" + requirementAmount.ToString();
        }
        // The quest keeps this text object and later passes it back to UpdateTracker as tracker.
        requirementTracker.SetTracker(amountText);
    }

    /// <summary>
    /// Updates the tracker text
    /// </summary>
    /// <param name="trackingAmount"></param>
    /// <param name="isUpdaterText"></param>
    /// <param name="tracker"></param>
    public void UpdateTracker(string trackingAmount, bool isUpdaterText = false, GameObject tracker = null)
    {
        if (isUpdaterText)
        {
            // Instantiates an updater text for updating requirements tracking text
            GameObject indiUpdaterObject = Resources.Load<GameObject>("Quest/RequirementUpdaterText");
            GameObject indiUpdaterPanel = Instantiate(indiUpdaterObject);
            indiUpdaterPanel.transform.SetParent(_requirementUpdaterPanel.transform, false);

            // Only shows up to 4 text prompts from the updater panel
            if (_requirementUpdaterPanel.transform.childCount > 4)
            {
                int children = _requirementUpdaterPanel.transform.childCount;
                int range = children - 4;

                for (int i = 0; i < range; i++)
                {
                    Destroy(_requirementUpdaterPanel.transform.GetChild(i).gameObject);
                }
            }

            indiUpdaterPanel.GetComponent<Text>().text = trackingAmount;
            // The prefab must already carry a DestroyBehaviour, since it is fetched rather than
            // added.
            indiUpdaterPanel.GetComponent<DestroyBehaviour>().SetDestroyProperties(DestroyBehaviour.DestroyTypes.TEXTFADE, 2f, 5f);

            //Updaters also update text prompts in the console
            UIConsole(trackingAmount, Color.yellow, FontStyle.Bold);
        }
        else
        {
            // When isUpdaterText is false, tracker must be the object with a Text that was set
            // earlier.
            Text indiTracker = tracker.GetComponent<Text>();
            indiTracker.text = trackingAmount;
        }
    }

    /// <summary>
    /// Shows the player inventory based on the rows
    /// </summary>
    /// <param name="setActive"></param>
    /// <param name="rows"></param>
    public void ShowInventory(bool setActive = true, int rows = 2)
    {
        GameManager.instance.audioManager.PlaySound("ButtonSelect");

        // Each call with true adds a new slot grid. Calling it again without closing first stacks
        // grids on the same panel, which is why UpdateInventory closes before reopening.
        if (setActive)
        {
            isInterfaceMode = true;

            //Check if inventory panel exists
            if (!_inventoryPanel)
            {
                GameObject backgroundObject = Resources.Load<GameObject>("Inventory/Inventory_Panel");
                _inventoryPanel = Instantiate(backgroundObject);
                _inventoryPanel.transform.SetParent(_interfaceCanvas.transform, false);

                // Adds the _inventoryPanel into the list for navigation (Back button Input.GetButtonDown("Cancel"))
                _navigationPanels.Add(_inventoryPanel);
            }

            if (!(_inventoryPanel.GetComponent<InterfaceInventory>()))
            {
                _inventoryPanel.AddComponent<InterfaceInventory>();
            }

            GameObject inventorySlotObj = Resources.Load<GameObject>("Inventory/InventorySlots");
            GameObject inventorySlots = Instantiate(inventorySlotObj);
            inventorySlots.transform.SetParent(_inventoryPanel.transform, false);

            //Instantiate inventory rows and slots
            for (int i = 0; i < rows; i++)
            {
                // The grid is rows × 5. The default of 2 rows gives 10 slots, and inventoryItem
                // and inventorySlots must be at least that size.
                int itemSlots = 5;

                for (int z = 0; z < itemSlots; z++)
                {
                    GameObject itemSlotObj = Resources.Load<GameObject>("Inventory/InventorySlot");
                    GameObject itemSlot = Instantiate(itemSlotObj);
                    itemSlot.transform.SetParent(inventorySlots.transform, false);

                    //Variable references to each item slot of the player's inventory
                    Inventory playerInventory = GameManager.instance.player.inventory;
                    // Each slot object is recorded in the inventory so it can reach the matching
                    // UI cell.
                    playerInventory.inventoryItem[i][z] = itemSlot;

                    //Check if there is an item in the inventory slot.
                    //If so, create an item image and item amount text in the item slot
                    if (playerInventory.inventorySlots[i][z] != 0)
                    {
                        int itemSlotID = playerInventory.inventorySlots[i][z];

                        GameObject itemImageObj = Resources.Load<GameObject>("Inventory/ItemImage");
                        GameObject itemImage = Instantiate(itemImageObj);
                        itemImage.transform.SetParent(itemSlot.transform, false);
                        itemImage.GetComponent<Image>().sprite = GameManager.instance.itemManager.itemsList[itemSlotID].gameObject.GetComponent<SpriteRenderer>().sprite;
                        itemImage.GetComponent<Image>().color = GameManager.instance.itemManager.itemsList[itemSlotID].gameObject.GetComponent<SpriteRenderer>().color;
                        
                        Text amountText = itemImage.GetComponentInChildren<Text>();
                        amountText.text = "x" + playerInventory.itemsList[itemSlotID].ToString();

                        if (GameManager.instance.itemManager.itemsList[itemSlotID].isQuestItem)
                        {
                            // The second child of the item image is the quest item badge.
                            itemImage.transform.GetChild(1).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
        else
        {
            //If the option mode is false set the interface mode to false as well.
            //Otherwise, continue being interface mode (Inventory is also having option mode)
            if (!(isOptionMode))
            {
                isInterfaceMode = false;
            }

            //Remove the panel once the inventory is set as deactivate
            if (_navigationPanels.Contains(_inventoryPanel))
            {
                _navigationPanels.Remove(_inventoryPanel);
            }

            // Closing assumes the inventory is open. A null panel throws here.
            Destroy(_inventoryPanel.gameObject);
            _inventoryPanel = null;
            // The description is a child of the panel and is destroyed with it, so its reference
            // is cleared too.
            _inventoryDescriptions = null;
        }
    }

    /// <summary>
    /// Updates the Inventory interface by creating a new one
    /// </summary>
    /// <param name="rows"></param>
    public void UpdateInventory(int rows = 2)
    {
        // The inventory is rebuilt by closing and reopening it. This also plays the select sound
        // twice and moves the panel to the end of the navigation list.
        ShowInventory(false);
        ShowInventory(true, rows);
    }

    /// <summary>
    /// Navigate the interface (Enables one and disable one)
    /// </summary>
    /// <param name="previousObj"></param>
    /// <param name="newObj"></param>
    public void NavigateInterface(GameObject previousObj, GameObject newObj, bool isHighLight = false)
    {
        // Both objects must have an Outline component. The isHighLight argument is not read.
        previousObj.GetComponent<Outline>().enabled = false;
        newObj.GetComponent<Outline>().enabled = true;
    }

    /// <summary>
    /// Navigate the interface (Enables one and disable one) for inventory slot
    /// </summary>
    /// <param name="previousObj"></param>
    /// <param name="newObj"></param>
    /// <param name="objectID"></param>
    public void NavigateInventory(GameObject previousObj, GameObject newObj, int objectID = 0)
    {
        previousObj.GetComponent<Outline>().enabled = false;
        newObj.GetComponent<Outline>().enabled = true;

        // Check if the _inventoryDescriptions (description panel) is undefined
        // and objectID is not equal to 0 (nothing in inventory slot)
        if (_inventoryDescriptions == null && objectID != 0)
        {
            GameObject descriptionObj = Resources.Load<GameObject>("Inventory/InventoryDescriptions");
            _inventoryDescriptions = Instantiate(descriptionObj);
            // This is parented to the inventory panel, so the inventory must be open.
            _inventoryDescriptions.transform.SetParent(_inventoryPanel.transform, false);
            UpdateInventoryItemDescription(objectID);
        }
        else if(_inventoryDescriptions)
        {
            if(objectID != 0)
            {
                UpdateInventoryItemDescription(objectID);
            }
            else
            {
                Destroy(_inventoryDescriptions);
                _inventoryDescriptions = null;
            }
        }
    }

    /// <summary>
    /// Updates the inventory item description based on the objectID
    /// </summary>
    /// <param name="objectID"></param>
    private void UpdateInventoryItemDescription(int objectID)
    {
        // The objectID must be a registered item, or the indexer throws.
        Item item = GameManager.instance.itemManager.itemsList[objectID];

        foreach (RectTransform r in _inventoryDescriptions.transform)
        {
            switch (r.gameObject.name)
            {
                case "ItemName":
                    r.GetComponent<Text>().text = item.itemName;
                    r.GetComponent<Text>().color = GameManager.instance.itemManager.GetRarityColor(item.rarityType);
                    break;
                case "ItemDescription":
                    string itemDescription = item.description;

                    if (item.isUsable)
                    {
                        // Usable items get a "(Usable)" line before their description.
                        itemDescription = "(Usable)\n" + itemDescription;
                    }

                    r.GetComponent<Text>().text = itemDescription;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Updates the potion tracker interface with the amount of potions player has
    /// </summary>
    /// <param name="potionID"></param>
    public void UpdatePotionTracker(int potionID)
    {
        Text amountText = _potionTracker.GetComponentInChildren<Text>();
        // The first child of the potion tracker holds the icon. It turns grey when none are held,
        // and the count reads "x0".
        Image image = _potionTracker.transform.GetChild(0).gameObject.GetComponent<Image>();
        int amount = 0;

        if (GameManager.instance.player.inventory.itemsList.ContainsKey(potionID))
        {
            amount = GameManager.instance.player.inventory.itemsList[potionID];
            image.color = Color.white;
        }
        else
        {
            image.color = Color.gray;
        }

        amountText.text = "x" + amount;
    }

    /// <summary>
    /// Outputs the console text in the player inventory.
    /// Default - Regular
    /// </summary>
    /// <param name="text"></param>
    /// <param name="col"></param>
    /// <param name="style"></param>
    public void UIConsole(string text, Color col, FontStyle style = FontStyle.Normal)
    {
        GameObject consoleObj = Resources.Load<GameObject>("Console/ConsoleText");
        GameObject consoleObjTrans = Instantiate(consoleObj);

        // The console is reshown when it is empty or has faded, before the new line is added.
        if (_console.transform.childCount == 0)
        {
            _console.GetComponent<InterfaceConsole>().ShowConsole();
        }
        else if (_console.GetComponent<InterfaceConsole>().GetFadeStatus)
        {
            _console.GetComponent<InterfaceConsole>().ShowConsole();
        }

        consoleObjTrans.transform.SetParent(_console.transform, false);

        // At most three lines are kept, and the oldest are removed first. For example, five
        // children destroys the first two.
        if (_console.transform.childCount > 3)
        {
            int children = _console.transform.childCount;
            int range = children - 3;

            for (int i = 0; i < range; i++)
            {
                Destroy(_console.transform.GetChild(i).gameObject);
            }
        }

        Text consoleText = consoleObjTrans.GetComponent<Text>();
        consoleText.text = text;
        consoleText.color = col;
        consoleText.fontStyle = style;

        // The destroy behaviour is added here, unlike the updater prefab, which already carries
        // its own.
        consoleObjTrans.AddComponent<DestroyBehaviour>();
        consoleObjTrans.GetComponent<DestroyBehaviour>().SetDestroyProperties(DestroyBehaviour.DestroyTypes.TEXTFADE, 1, 5);
    }

    /// <summary>
    /// Shows the win banner feedback in the UI
    /// </summary>
    public void ShowWinFeedback()
    {
        GameObject winObj = Instantiate(_winFeedback);
        winObj.transform.SetParent(_interfaceCanvas.transform, false);
    }

    /// <summary>
    /// Shows the death banner feedback in the UI
    /// </summary>
    public void ShowDeathFeedback()
    {
        GameObject deathObj = Instantiate(_deathFeedback);
        deathObj.transform.SetParent(_interfaceCanvas.transform, false);
    }

    /// <summary>
    /// Show the low health feedback
    /// </summary>
    public void ShowLowHealthFeedback(bool show = true)
    {
        if(show)
        {
            GameObject lowHealthObj = Instantiate(_lowHealthFeedback);
            lowHealthObj.transform.SetParent(_interfaceCanvas.transform, false);
            // As first sibling, the overlay draws behind the other canvas elements.
            lowHealthObj.transform.SetAsFirstSibling();
            // Only the latest overlay is tracked. Showing it twice leaves the earlier copy in
            // place when it is hidden.
            _currentLowHealthFeedback = lowHealthObj;
        }
        else
        {
            Destroy(_currentLowHealthFeedback);
            _currentLowHealthFeedback = null;
        }
    }

    /// <summary>
    /// Shows the boss health bar
    /// </summary>
    public void ShowBossHealth(bool show = true, string bossName = "Bringer of Darkness", float destroyTime = 0)
    {
        if(show)
        {
            GameObject bossHealthObj = Instantiate(_bossHealthFeedback);
            bossHealthObj.transform.SetParent(_interfaceCanvas.transform, false);
            // The first child holds the fill Image. Its parent is the root that is destroyed when
            // hiding.
            _currentBossHealthFeedback = bossHealthObj.transform.GetChild(0).gameObject;
            bossHealthObj.GetComponentInChildren<Text>().text = bossName;
        }
        else
        {
            // Hiding needs a boss bar to exist. Clearing the reference at once stops further
            // updates while the destroy is delayed.
            Destroy(_currentBossHealthFeedback.transform.parent.gameObject, destroyTime);
            _currentBossHealthFeedback = null;
        }
    }

    /// <summary>
    /// Updates the boss health image fill
    /// </summary>
    /// <param name="healthPercentage"></param>
    public void UpdateBossHealth(float healthPercentage)
    {
        if(_currentBossHealthFeedback)
        {
            Image healthImage = _currentBossHealthFeedback.GetComponent<Image>();
            healthImage.fillAmount = healthPercentage;

            // At zero health or below, the bar stays up for five seconds and is then removed. The
            // reference is cleared right away, so later updates are ignored.
            if(healthPercentage <= 0)
            {
                ShowBossHealth(false, string.Empty, 5f);
            }
        }
    }

    // Set/Get methods

    /// <summary>
    /// Return a reference to the Interface Canvas component
    /// </summary>
    public GameObject GetCanvas { get { return _interfaceCanvas; } }

    /// <summary>
    /// Set the NPC option panel as a reference
    /// as a current panel present for options
    /// </summary>
    public GameObject SetNPCOptionsPanel
    {
        // ClearNPCOptionsPanel uses this reference to know when option mode is active.
        set { _npcOptionPanel = value; }
    }

    /// <summary>
    /// Gets the navigation panels
    /// </summary>
    public List<GameObject> NavigationPanels { get { return _navigationPanels; } }
}
