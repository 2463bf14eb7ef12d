/*
 * Drives one quest button in an NPC's quest panel. SetID reads the quest's type, then finds its
 * status in the current NPC's available, progress and returnable lists. It also sets the marker
 * sprite and the header text. Each click through Use first clears the sibling buttons, then
 * advances a small state machine that shows dialogue. On accept or return, it moves the quest ID
 * between the NPC's and QuestManager's lists and adds or removes the quest's tracker. SetID must
 * run before Use, because it caches the marker image that Use hides.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

//Controls behaviours with quest button
public class QuestButtonBehaviour : MonoBehaviour
{
    /// <summary>
    /// Set by CheckQuestType from the quest's "type" text in QuestManager's data.
    /// </summary>
    public enum QuestType
    {
        STANDALONE = 0,
        CHAIN,
        REPEATABLE
    };

    /// <summary>
    /// CheckQuestStatus sets only AVAILABLE, INPROGRESS and RETURNABLE; PENDING and ACCEPTED are
    /// reached only by clicking.
    /// </summary>
    public enum QuestStatus
    {
        AVAILABLE = 0,
        PENDING,
        ACCEPTED,
        INPROGRESS,
        RETURNABLE
    };

    [TooltipAttribute("The ID of quest and npc")]
    public int referenceID;
    /// <summary>
    /// For repeatable quests this is "(Repeatable) " followed by the quest name; otherwise it is
    /// just the name.
    /// </summary>
    private string _questHeaderText;
    private string _pendingButtonText = "Accept Quest?";
    private string _returnButtonText;
    /// <summary>
    /// Marker image child cached by CheckQuestStatus; it is hidden when an available quest is
    /// opened or a returnable one is handed in.
    /// </summary>
    private Image _feedbackStatus;
    public QuestType type;
    public QuestStatus status;

    public string GetQuestHeader {get {return _questHeaderText; }}

    //Quest accept/status type:
    public void Use()
    {
        // ClearExtraButtons reads the status before ChangeQuestStatus advances it, so siblings are
        // removed only on a click from AVAILABLE, INPROGRESS or RETURNABLE.
        ClearExtraButtons();
        ChangeQuestStatus();
    }

    //Change the text based on quest status
    private void AssignTexts()
    {
        // Must run before the append: for repeatable quests it sets the header to the prefix.
        // Otherwise the header is still null, and += with null yields just the name.
        CheckQuestStatus();
        _questHeaderText += GameManager.instance.questManager.GetQuestInformation(referenceID, "name");
        _returnButtonText = "Okay.";
    }

    public void SetID(int ID)
    {
        referenceID = ID;
        // Type is set before AssignTexts because CheckQuestStatus reads it to decide the
        // repeatable prefix.
        CheckQuestType();
        AssignTexts();
    }

    /// <summary>
    /// Each click advances: AVAILABLE to PENDING to ACCEPTED, and INPROGRESS or RETURNABLE to
    /// ACCEPTED; a click while ACCEPTED only restarts the NPC's dialogue.
    /// </summary>
    private void ChangeQuestStatus()
    {
        // List changes below go to the NPC currently open in the UI, not to the quest's requestNPC
        // looked up by ID.
        NPCBehaviour npc = GameManager.instance.uiManager.npcCurrent.GetComponent<NPCBehaviour>();
        QuestManager qm = GameManager.instance.questManager;
        string questDialogue = null;

        switch(status)
        {
            case QuestStatus.AVAILABLE: //player can accept quest to begin progress
            _feedbackStatus.gameObject.SetActive(false);
                questDialogue = qm.GetQuestDialogue(referenceID, "main");
                // Without the true flag, GetQuestReward only fills the NPC reward list panel for
                // preview and gives the player nothing.
                qm.GetQuestReward(referenceID); //update NPC Reward List in QuestManager
                GameManager.instance.uiManager.UpdateNPCQuestPanel(questDialogue);

                GetComponentInChildren<Text>().text = _pendingButtonText;
                status = QuestStatus.PENDING;
            break;

            case QuestStatus.PENDING:
                //player accepts quest
                questDialogue = qm.GetQuestDialogue(referenceID, "accepted");
                GameManager.instance.uiManager.ShowRewardList(false);
                GameManager.instance.uiManager.UpdateNPCQuestPanel(questDialogue);

                GetComponentInChildren<Text>().text = _returnButtonText;

                string trackerMessage = "Started Quest: " + _questHeaderText;
                GameManager.instance.uiManager.UpdateTracker (trackerMessage, true);
                // The ID then moves from available to progress on both the NPC and QuestManager.
                status = QuestStatus.ACCEPTED;

                //Update the NPC Lists
                npc.ChangeQuestList(npc.GetAvailableQuestList, npc.GetProgressQuestList, referenceID);
                //Update the Quest Lists
                qm.ChangeQuestList(qm.GetAvailableQuestList, qm.GetProgressQuestList, referenceID);
                // AddTracker builds the requirement tracker from the quest data and sets the
                // quest's stored status to "progress".
                qm.AddTracker (referenceID);
  
            break;

            case QuestStatus.ACCEPTED:
                npc.RestartDialogue();
            break;

            case QuestStatus.INPROGRESS:
                // Re-shows the progress dialogue only; no list or stored status changes.
                questDialogue = qm.GetQuestDialogue(referenceID, "progress");
                GameManager.instance.uiManager.UpdateNPCQuestPanel(questDialogue);
                
                GetComponentInChildren<Text>().text = _returnButtonText;
                status = QuestStatus.ACCEPTED;
            break;

            case QuestStatus.RETURNABLE: //player can return to receive reward
                // Order matters here: RemoveQuestItems reads this quest's tracker, so it must run
                // before RemoveTracker. The reward call with true then sets the stored status to
                // completed, or to available for repeatables.
                _feedbackStatus.gameObject.SetActive(false);

                //Remove items for quest
                qm.RemoveQuestItems(referenceID);

                //Give quest reward
                qm.GetQuestReward(referenceID, true);

                questDialogue = qm.GetQuestDialogue(referenceID, "completed");
                GameManager.instance.uiManager.UpdateNPCQuestPanel(questDialogue); 

                GetComponentInChildren<Text>().text = _returnButtonText + "Thats cool!";
                // Status becomes ACCEPTED, so a further click only restarts the dialogue.
                status = QuestStatus.ACCEPTED;

                //Update the NPC Lists
                npc.UpdateQuestList(npc.GetReturnableQuestList, referenceID, false);
                //Update the Quest Lists
                qm.UpdateQuestList(qm.GetReturnableQuestList, referenceID, false);

                qm.RemoveTracker (referenceID);

                // A repeatable quest goes back to both available lists; any other quest joins only
                // QuestManager's completed list.
                if(type == QuestType.REPEATABLE)
                {
                    npc.UpdateQuestList(npc.GetAvailableQuestList, referenceID, true);
                    qm.UpdateQuestList(qm.GetAvailableQuestList, referenceID, true);
                }
                else
                    qm.UpdateQuestList(qm.GetCompletedQuestList, referenceID, true);

            break;

            default: break;
        }
    }

    //Check the status of the quest: in npc dialogue
    private void CheckQuestStatus()
    {
        NPCBehaviour npc = GameManager.instance.uiManager.npcCurrent.GetComponent<NPCBehaviour>();

        bool foundQuest = false;
        // Lists are searched in the order available, progress, returnable, and the first match
        // wins. If the ID is in none, status keeps its previous value.
        for(int i = 1; i <= 3; i++)
        {
            if(foundQuest) break;

            switch(i)
            {
                case 1:
                    for(int q = 0; q < npc.GetAvailableQuestList.Count; q++)
                    {
                        if(npc.GetAvailableQuestList[q] == referenceID)
                        {
                            status = QuestStatus.AVAILABLE;
                            foundQuest = true;
                            break;
                        }
                    }
                break;

                case 2:
                    for(int q = 0; q < npc.GetProgressQuestList.Count; q++)
                    {
                        if(npc.GetProgressQuestList[q] == referenceID)
                        {
                            status = QuestStatus.INPROGRESS;
                            foundQuest = true;
                            break;
                        }
                    }
                break;

                case 3:
                    for(int q = 0; q < npc.GetReturnableQuestList.Count; q++)
                    {
                        if(npc.GetReturnableQuestList[q] == referenceID)
                        {
                            status = QuestStatus.RETURNABLE;
                            foundQuest = true;
                            break;
                        }
                    }
                break;

                default: break;
            }
        }
        
        // PENDING and ACCEPTED leave this null, so the marker image is shown with no sprite.
        Sprite questMarker = null;
        switch(status)
        {
            case QuestStatus.AVAILABLE: 
            // Checks the raw "type" text from the quest data rather than the type field.
            if(GameManager.instance.questManager.GetQuestInformation(referenceID, "type") == "repeatable")
                    questMarker = GameManager.instance.uiManager.GetQuestMarker("RepeatableQuest");
            else
                questMarker = GameManager.instance.uiManager.GetQuestMarker("NewQuest");
            break;

            case QuestStatus.INPROGRESS:
                questMarker = GameManager.instance.uiManager.GetQuestMarker("InProgressQuest");
            break;

            case QuestStatus.RETURNABLE:
                questMarker = GameManager.instance.uiManager.GetQuestMarker("CompletedQuest");
            break;

            default: break;
        }

        // Only the first direct child named "Image" is used. If there is none, _feedbackStatus
        // stays unset and Use cannot hide it.
        foreach (RectTransform rt in transform)
        {
            if (rt.gameObject.name == "Image")
            {
                rt.gameObject.SetActive(true);
                rt.gameObject.GetComponent<Image>().sprite = questMarker;
                _feedbackStatus = rt.gameObject.GetComponent<Image>();
                break;
            }
        }

        //Assigning repeatable
        if(type == QuestType.REPEATABLE)
            _questHeaderText = "(Repeatable) ";
    }

    private void CheckQuestType()
    {
        // The local string shadows the field, hence this.type below. Any other text, or null,
        // leaves the field unchanged, starting as STANDALONE.
        string type = GameManager.instance.questManager.GetQuestInformation(referenceID, "type");

        switch(type)
        {
            case "standalone": 
                this.type = QuestType.STANDALONE;
            break;

            case "chain": 
                this.type = QuestType.CHAIN;
            break;

            case "repeatable": 
                this.type = QuestType.REPEATABLE;
            break;
        }
    }

    //In npc quest panel - remove all other buttons that has been instantiated
    private void ClearExtraButtons()
    {
        // A pending or accepted button stands alone already, so only the other statuses clear.
        if(status != QuestStatus.PENDING && status != QuestStatus.ACCEPTED)
        {
            GameManager.instance.uiManager.StartNPCNavigation(false);
            // Destroys every other child of this button's parent, leaving this button alone in the
            // panel.
            foreach(RectTransform child in transform.parent.gameObject.transform)
            {
                if(child.gameObject != gameObject)
                    Destroy(child.gameObject);
            }
        }
    }
}
