/*
 * Owns all quest state. Each quest's status lives in the <status> element of an XML document,
 * which is saved to and reloaded from a file. For a new game the document comes from the Quests
 * resource. Awake and Start build sorted ID lists and push quests to loaded NPCs. They also
 * rebuild one QuestMultiple tracker per returnable or in-progress quest, restoring saved progress.
 * Game events enter through CheckForRequirement, which updates matching requirements; when every
 * requirement of a quest is complete, UpdateRequirementTracker moves the quest to returnable.
 * GetQuestReward with rewardPlayer gives the reward, closes or reopens the quest, unlocks quests
 * whose prerequisites are done, and flags the win quest.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Xml;
using System.Linq;

public class QuestManager : MonoBehaviour
{
    /// <summary>
    /// Quest ID whose reward sets GameManager's win state.
    /// </summary>
    const int _winQuestID = 11;
    private List<int> _allQuests = new List<int>();
    private List<int> _remainingQuests = new List<int>();
    private List<int> _completedQuests = new List<int>();
    private List<int> _returnableQuests = new List<int>();
    private List<int> _availableQuests = new List<int>();
    private List<int> _progressQuests = new List<int>();
    private XmlDocument _xmlDoc = new XmlDocument();
    private XmlNodeList _quests;
    private XmlNodeList _dialogue;
    /// <summary>
    /// One UI panel per quest ID; AddTrackerPanel destroys any older panel for the same ID.
    /// </summary>
    private Dictionary<int, GameObject> _trackerPanels = new Dictionary<int, GameObject>();
    private List<QuestMultiple> _trackerQuests = new List<QuestMultiple>();
    /// <summary>
    /// Saved completion amounts per quest ID, one per requirement in requirement order; filled by
    /// LoadQuestProgress and read by LoadQuestTrackers.
    /// </summary>
    private Dictionary<int, List<int>> _questCompletion = new Dictionary<int, List<int>>();

    /// <summary>
    /// Each read stores a new list sorted in descending order, so adds on the returned list stick
    /// only until the next read replaces the field.
    /// </summary>
    public List<int> GetAvailableQuestList {get {  _availableQuests = _availableQuests.OrderByDescending(a => a).ToList(); return _availableQuests;}}
    public List<int> GetCompletedQuestList {get {_completedQuests = _completedQuests.OrderByDescending(a => a).ToList(); return _completedQuests; }}
    public List<int> GetProgressQuestList {get {_progressQuests = _progressQuests.OrderByDescending(a => a).ToList(); return _progressQuests; }}
    public List<int> GetAllQuestList {get {_allQuests = _allQuests.OrderByDescending(a => a).ToList(); return _allQuests; }}
    public List<int> GetRemainingQuestList {get {_remainingQuests = _remainingQuests.OrderByDescending(a => a).ToList(); return _remainingQuests; }}
    public List<int> GetReturnableQuestList {get {_returnableQuests = _returnableQuests.OrderByDescending(a => a).ToList(); return _returnableQuests; }}
    public Dictionary<int, GameObject> GetTrackerPanel {get {return _trackerPanels; }}

    public List<QuestMultiple> TrackedQuests {get {return _trackerQuests;} set{_trackerQuests = value;}}

    void Awake()
    {
        GameManager.instance.questManager = this;  
        // If a saved game has no save file, the document stays empty and no quests load.
        if(!GameManager.instance.isNewGame)
        {
            if(System.IO.File.Exists(Application.persistentDataPath + "/SavedQuests.xml"))
            {
                _xmlDoc.Load(Application.persistentDataPath + "/SavedQuests.xml");
            }
        }
        else
        {
            TextAsset data = (TextAsset)Resources.Load("Quests");
            _xmlDoc.LoadXml(data.text);
        }
        // Every later lookup indexes this list, and by the same index the document's <dialogue>,
        // <rewards> and <requirements> lists. Each quest must therefore hold exactly one of each,
        // in document order.
        _quests = _xmlDoc.GetElementsByTagName("quest");
        LoadAllQuests();
    }
    void Start()
    {
        // Runs in Start, after every Awake, so NPCs can register in npcManager. LoadQuestProgress
        // must already have filled _questCompletion before LoadQuestTrackers reads it.
        AssignQuestLists();
        AssignQuestsToNPC();
        LoadQuestTrackers();
    }

    void Update()
    {
        if(_trackerQuests.Count > 0)
            CheckQuestTimers();
    }
 
    private void CheckQuestTimers()
    {
        // Completed and failed quests and quests without a TIME requirement are skipped.
        foreach(QuestMultiple q in _trackerQuests)
        {
            if(q.timer != null 
                && q.requirementType != Quest.RequirementTypes.COMPLETED 
                && q.requirementType != Quest.RequirementTypes.FAILED)
            {
                q.CheckTimer(Time.deltaTime);

                if(q.removingQuest)
                {
                    q.ResetQuest();
                    // Stops after the first reset, so at most one timed quest is reset per frame.
                    break;
                }
            }
        }
    }

    public void SaveQuestProgress(GameData data)
    {
        // The document holds every quest's status, so saving it persists the quest lists;
        // per-requirement progress goes into GameData separately.
        _xmlDoc.Save(Application.persistentDataPath + "/SavedQuests.xml");

        //save quest progression:
        foreach(QuestMultiple q in _trackerQuests)
        {
            List<int> reqList = new List<int>();
            foreach(Quest r in q.GetRequirementsList)
            {
                reqList.Add(r.GetCurrentCompletion);
            }
            // Stored in requirement order, which LoadQuestTrackers relies on. Dictionary.Add
            // throws if this quest ID is already in data.
            data.trackedQuest.Add(q.ID, reqList);
        }
    }

    public void LoadQuestProgress(GameData data)
    {
        _questCompletion = data.trackedQuest;
    }

    private void LoadQuestTrackers()
    {
        // Returnable quests are re-added first. AddTracker marks each one "progress", and the loop
        // below sets it back to "returnable" once its restored requirements all count as complete.
        foreach(int q in GetReturnableQuestList) { AddTracker(q); }
        foreach(int q in GetProgressQuestList) { AddTracker(q); }
        
        for(int i = 0; i < _trackerQuests.Count; i++)
        {
            int qID = _trackerQuests[i].ID;
            for(int r = 0; r < _trackerQuests[i].GetRequirementsList.Count; r++)
            {
                Quest req = _trackerQuests[i].GetRequirementsList[r];
                // Needs a saved entry for every tracked quest with one amount per requirement;
                // otherwise the dictionary or list indexer throws.
                int completionAmount = _questCompletion[qID][r];
                req.SetRequirement(completionAmount);
                // Passing false refreshes only the requirement's tracker line, without the extra
                // tracker message.
                UpdateRequirementTracker(req, i, false);
            }
        }
    }

    public void DeleteQuestProgress()
    {
        System.IO.File.Delete(Application.persistentDataPath + "/SavedQuests.xml");
    }

    private void LoadAllQuests()
    {
        for(int i = 0; i <_quests.Count; i++)
        { 
            // Quest IDs come from the ID attribute and must parse as integers.
            int qID = int.Parse(_quests[i].Attributes["ID"].Value);
            GetAllQuestList.Add(qID);

            //Check quest status and assign to list:
            string status = _quests[i].SelectSingleNode("status").InnerText;

            // Only completed quests are sorted here; the available, progress and returnable lists
            // are built in Start by AssignQuestLists.
            switch(status)
            {
                case "completed":
                    GetCompletedQuestList.Add(qID);
                break;

                default: break;
            }
        }
    }

    public void AssignQuestsToNPC()
    {
        for(int i = 0; i <_quests.Count; i++)
        {
            int qID = int.Parse(_quests[i].Attributes["ID"].Value);
            int npcID = int.Parse(_quests[i].SelectSingleNode("requestNPC").InnerText);
            string qStatus = _quests[i].SelectSingleNode("status").InnerText;
            NPCBehaviour npc = null;

            // Quests whose requestNPC is not in npcManager's list are skipped; unavailable and
            // completed quests go to no NPC list.
            if(GameManager.instance.npcManager.npcList.ContainsKey(npcID))
            {
                npc = GameManager.instance.npcManager.npcList[npcID];

                switch(qStatus)
                {
                    case "available":
                        npc.UpdateQuestList(npc.GetAvailableQuestList, qID);
                    break;

                    case "progress":
                        npc.UpdateQuestList(npc.GetProgressQuestList, qID);
                    break;

                    case "returnable":
                        npc.UpdateQuestList(npc.GetReturnableQuestList, qID);
                    break; 

                    default: break;
                }
            }
        }
    }

    private void AssignQuestLists()
    {
        for(int i = 0; i <_quests.Count; i++)
        {
            int qID = int.Parse(_quests[i].Attributes["ID"].Value);
            string qStatus = _quests[i].SelectSingleNode("status").InnerText;

            // Quests with "unavailable" or "completed" status go into none of these lists.
            switch(qStatus)
            {
                case "available":
                    GetAvailableQuestList.Add(qID);
                break;

                case "progress":
                    GetProgressQuestList.Add(qID);
                break;

                case "returnable":
                    GetReturnableQuestList.Add(qID);
                break; 

                default: break;
            }
        }

    }

    /// <summary>
    /// Linear search by ID. Returns the inner text of the first direct child with the given element
    /// name, for example "type", "name" or "status". Returns null if the quest or the child is
    /// missing.
    /// </summary>
    public string GetQuestInformation(int questID, string info)
    {
        string infoAnswer = null;
        for(int i = 0; i < _quests.Count; i++)
        {
            if(_quests[i].Attributes["ID"].Value == questID.ToString())
            {
                for(int j = 0; j < _quests[i].ChildNodes.Count; j++)
                {
                    if(_quests[i].ChildNodes[j].Name == info)
                    {
                        infoAnswer = _quests[i].ChildNodes[j].InnerText;
                        break;
                    }
                }
                break;
            }
        }
        return infoAnswer;
    }
    
    public string GetQuestDialogue(int questID, string dialogueType)
    {
        string answer = null;
        for(int i = 0; i < _quests.Count; i++)
        {
            if(_quests[i].Attributes["ID"].Value == questID.ToString())
            {
                // Index i pairs this quest with the i-th <dialogue> element in the whole document,
                // not with a child of the quest itself.
                _dialogue = _xmlDoc.GetElementsByTagName("dialogue");
                
                for(int j = 0; j < _dialogue[i].ChildNodes.Count; j++)
                {
                    if(_dialogue[i].ChildNodes[j].Name == dialogueType)
                    {
                        answer = _dialogue[i].ChildNodes[j].InnerText;
                        break;
                    }
                }
                break;
            }
        }
        return answer;        
    }

    public void GetQuestReward(int questID, bool rewardPlayer = false)
    {
        for(int i = 0; i < _quests.Count; i++)
        {
            if(_quests[i].Attributes["ID"].Value == questID.ToString())
            {
                // Index i pairs the quest with the i-th <rewards> element in document order.
                XmlNodeList rewardList = _xmlDoc.GetElementsByTagName("rewards");

                for(int j = 0; j < rewardList[i].ChildNodes.Count; j++)
                {
                    XmlNode reward = rewardList[i].ChildNodes[j];
                    string rewardType = reward.Attributes["type"].Value;
                    int rewardID = int.Parse(reward.SelectSingleNode("item").InnerText);
                    int rewardAmount = int.Parse(reward.SelectSingleNode("item").Attributes["amount"].Value);

                    // All of this runs once per reward entry. With no reward entries, the quest is
                    // neither rewarded nor has its status changed here.
                    if(rewardPlayer)
                    {
                        GameManager.instance.rewardManager.UpdateRewardType(rewardType, rewardID, rewardAmount);
                        
                        string qType = _quests[i].SelectSingleNode("type").InnerText;
                        // Non-repeatable quests become completed, which CheckPrerequisites checks
                        // for; repeatable ones become available again.
                        if(qType != "repeatable")
                            ChangeQuestStatus(questID, "completed");
                        else
                            ChangeQuestStatus(questID, "available");

                        CheckPrerequisites();

                        //Check if its the Win quest:
                        if(questID == _winQuestID)
                        {
                            //Set the game win state:
                            GameManager.instance.GameWin = true;
                            GameManager.instance.uiManager.ShowWinFeedback();
                        }
                    }

                    // Runs in both modes, so previewing and handing in both fill the NPC reward
                    // list panel.
                    GameManager.instance.uiManager.UpdateNPCRewardList(rewardID, rewardAmount);
                }
                break;
            }
        }
    }

    public void AddTracker(int questID)
    {
        // The quest's requestNPC text must parse as an integer, or this throws before anything is
        // added.
        int npcID = int.Parse(GetQuestInformation(questID, "requestNPC"));
        QuestMultiple trackerToAdd = new QuestMultiple(questID, npcID);

        Quest newReq = null;
        Quest timeReq = null;
        List<int> reqs = new List<int>();
        //Adding quest to QuestManager - Tracker:
        for(int i = 0; i < _quests.Count; i++)
        {
            if(_quests[i].Attributes["ID"].Value == questID.ToString())
            {
                // The i-th <requirements> element belongs to the i-th quest, as with dialogue and
                // rewards.
                XmlNodeList reqList = _xmlDoc.GetElementsByTagName("requirements");

                string questName = GetQuestInformation(questID, "name");
                GameManager.instance.uiManager.AddQuestTracker(questID, questName);
                // Stored status is set to progress even for a quest being restored as returnable;
                // UpdateRequirementTracker sets it back when all requirements count as complete.
                ChangeQuestStatus(questID, "progress");

                for(int j = 0; j < reqList[i].ChildNodes.Count; j++)
                {
                    //Each requirements:
                    XmlNode req = reqList[i].ChildNodes[j];
                    string prefix = req.SelectSingleNode("prefix").InnerText;                    
                    string objective = req.SelectSingleNode("objective").InnerText;
                    int reqID = int.Parse(req.SelectSingleNode("ID").InnerText);
                    // TALK requirements keep an amount of 1; KILL, COLLECT and TIME read the
                    // amount attribute of <objective>.
                    int reqAmount = 1;

                    objective = prefix + " " + objective;
                    // Requirement types other than these four are skipped without a tracker line.
                    switch (req.Attributes["type"].Value)
                    {
                        case "TALK":
                            newReq = new QuestTalk(reqID, reqAmount);
                            GameManager.instance.uiManager.AddTrackerRequirements(questID, objective, newReq, reqAmount);
                        break;

                        case "KILL":
                            reqAmount = int.Parse(req.SelectSingleNode("objective").Attributes["amount"].Value);
                            newReq = new QuestKill(reqID, reqAmount);
                            GameManager.instance.uiManager.AddTrackerRequirements(questID, objective, newReq, reqAmount);
                        break;

                        case "COLLECT":
                            reqAmount = int.Parse(req.SelectSingleNode("objective").Attributes["amount"].Value);
                            newReq = new QuestCollect(reqID, reqAmount);
                            reqs.Add(reqID);
                            GameManager.instance.uiManager.AddTrackerRequirements(questID, objective, newReq, reqAmount);
                        break;

                        case "TIME":
                            reqAmount = int.Parse(req.SelectSingleNode("objective").Attributes["amount"].Value);
                            timeReq = new QuestTimer(reqAmount);
                            GameManager.instance.uiManager.AddTrackerRequirements(questID, objective, timeReq, reqAmount);
                        break;

                        default: break;
                    }

                    // newReq is cleared after each use so the next requirement is not added twice.
                    // timeReq is never cleared, so once a TIME entry is seen, the same timer is
                    // reassigned on later iterations.
                    if(newReq != null)
                    {
                        newReq.RequirementName = objective;
                        trackerToAdd.AddRequirements(newReq);
                        newReq = null;
                    }

                    if(timeReq != null)
                    {
                        trackerToAdd.timer = (QuestTimer)timeReq;
                    }
                }
            }
        }   
        // Each COLLECT item ID is passed to the inventory check only after this tracker is in
        // _trackerQuests, the list CheckForRequirement searches.
        _trackerQuests.Add(trackerToAdd);
        foreach(int j in reqs)
            GameManager.instance.player.inventory.CheckInventory(j);       

    }  

    public void AddTrackerPanel(int questID, GameObject quest)
    {
        if(_trackerPanels.ContainsKey(questID))
        {
            Destroy(_trackerPanels[questID]); 
            _trackerPanels.Remove(questID);
        }
        _trackerPanels.Add(questID, quest);
    }

    private void UpdateRequirementTracker(Quest currentReq, int trackerIndex, bool showSubUpdater = true)
    {  
        int amount = currentReq.GetCurrentCompletion;
        int max = currentReq.GetMaxCompletion;
        // Marks the requirement before GetCompletionCount runs, so the count includes this update.
        currentReq.CheckRequirement(amount);

        int questID = _trackerQuests[trackerIndex].ID;
        int countReq = _trackerQuests[trackerIndex].GetCompletionCount();
        int maxCount = _trackerQuests[trackerIndex].GetRequirementsList.Count;

        
        // Clamped only for display: 7 kills of 5 shows "5/5".
        if(amount > max)
            amount = max;

        // subMsg2 is built before subMsg may become "[Completed]", so it keeps the numbers, for
        // example "Kill wolves [5/5]".
        string subMsg = amount.ToString() + "/" + max.ToString();
        string subMsg2 = currentReq.RequirementName + " [" + subMsg + "]";
        if(amount >= max)
            subMsg = "[Completed]";

        GameManager.instance.uiManager.UpdateTracker(subMsg, false, currentReq.GetTracker());
        if(showSubUpdater)
            GameManager.instance.uiManager.UpdateTracker(subMsg2, true);

        // This also runs on later updates while all requirements stay complete; the Contains
        // checks keep IDs from being moved twice.
        if(countReq == maxCount)
        {
            if(_progressQuests.Contains(questID))
            {
                // Uses the fields directly rather than the sorting getters, so the lists are not
                // re-sorted here.
                ChangeQuestList(_progressQuests, _returnableQuests, questID);
            }
        
            int npcID = _trackerQuests[trackerIndex].NPC;
            if(GameManager.instance.npcManager.npcList.ContainsKey(npcID))
            {
                NPCBehaviour npc = GameManager.instance.npcManager.npcList[npcID];
                if(npc.GetProgressQuestList.Contains(questID))
                {
                    npc.ChangeQuestList(npc.GetProgressQuestList, npc.GetReturnableQuestList, questID);
                }
            
            }
            subMsg2 = GetQuestInformation(questID, "name") + " " + subMsg;
            GameManager.instance.uiManager.UpdateTracker(subMsg2, true);
            // Stored status becomes "returnable", which AssignQuestLists and AssignQuestsToNPC
            // read after a reload.
            ChangeQuestStatus(questID, "returnable");
        }
    }

    //The Quest Manager will check all multi quests in the tracker if they have a requirement that concern this one.
    //What the quest author needs to know is the enum type and the ID of the thing that needs to be checked. If it matches
    //the enum type and the ID a quest in the tracker is monitoring, it will check the requirement!

    //the minigames will always check the type type and item type in the inventory class CheckForRequirement(s)
    public void CheckForRequirement(Quest.RequirementTypes type, int checkID, int amount = 1, bool assignAmount = false)
    {
        // Matches on the current requirementType rather than requirementStart, so a requirement
        // whose type has moved to COMPLETED or FAILED is skipped. Every tracked quest watching the
        // same type and ID is updated, for example one enemy kill counts for all KILL requirements
        // on that enemy.
        for(int i = 0; i < _trackerQuests.Count; i++)
        {
            for(int j = 0; j < _trackerQuests[i].GetRequirementsList.Count; j++)
            {
                if(_trackerQuests[i].GetRequirementsList[j].requirementType == type 
                    && _trackerQuests[i].GetRequirementsList[j].GetRequirementID == checkID)
                {
                    Quest newReq = _trackerQuests[i].GetRequirementsList[j];
                    // assignAmount sets the count outright, as RemoveQuestItems does with the
                    // remaining inventory; otherwise amount is added, 1 by default.
                    if(assignAmount)
                        newReq.SetRequirement(amount);
                    else
                        newReq.IncreaseRequirement(amount);

                    UpdateRequirementTracker(newReq, i);
                }
            }
        }
    }

    public void RemoveTracker(int questID)
    {
        // The dictionary indexer throws if no panel was registered for this ID. Only the first
        // tracker with the ID is then removed.
        Destroy(_trackerPanels[questID]);
        _trackerPanels.Remove(questID);
        for(int i = 0; i < _trackerQuests.Count; i++)
        {
            if(_trackerQuests[i].ID == questID)
            {
                _trackerQuests.RemoveAt(i);
                break;
            }
        }
    }

    public void RemoveQuestItems(int questID)
    {
        Dictionary<int, int> items = new Dictionary<int, int>();
        for(int i = 0; i < _trackerQuests.Count; i++)
        {
            if(_trackerQuests[i].ID == questID)
            {
                QuestMultiple que = _trackerQuests[i];
                for(int j = 0; j < que.GetRequirementsList.Count; j++)
                {
                    if(que.GetRequirementsList[j].requirementStart == Quest.RequirementTypes.COLLECT)
                    {
                        int itemID = que.GetRequirementsList[j].GetRequirementID;
                        int amount = que.GetRequirementsList[j].GetMaxCompletion;
                        // Items flagged as quest items are removed entirely, not just the required
                        // amount.
                        if(GameManager.instance.itemManager.itemsList[itemID].isQuestItem)
                            amount = GameManager.instance.player.inventory.itemsList[itemID]; //you only remove the amount you have!
                        
                        // Dictionary.Add throws if one quest has two COLLECT requirements on the
                        // same item.
                        items.Add(itemID, amount);
                    }
                }
            }
        }

        foreach(int itemID in items.Keys)
        {
            Inventory cachedInventory = GameManager.instance.player.inventory;
            cachedInventory.RemoveItem(itemID, items[itemID]);

            //Check other quests that may have the same itemID:
            int counter = 0;
            // Example: quest A needs 5 of item 7, quest B needs 3, and 6 are held. Handing in A
            // leaves 1, so B drops below its maximum and returns from returnable to progress.
            foreach(QuestMultiple q in _trackerQuests)
            {
                if(q.ID != questID) //make sure its not the current quest removing
                {
                    foreach(Quest qs in q.GetRequirementsList)
                    {
                        if(qs.requirementStart == Quest.RequirementTypes.COLLECT //the type
                            && qs.GetRequirementID == itemID) //and matches the itemID
                        {
                            int completion = 0;
                            if(cachedInventory.itemsList.ContainsKey(itemID))
                                completion = cachedInventory.itemsList[itemID];

                            int max = qs.GetMaxCompletion;

                            //If the new completion amount is less then the max, we need to open up the quest like before
                            if(completion < max)
                            {
                                // Restores the starting type first so that CheckForRequirement
                                // matches this requirement again and refreshes its tracker line.
                                qs.requirementType = qs.requirementStart;
                                CheckForRequirement(Quest.RequirementTypes.COLLECT, itemID, completion, true);

                                if(_returnableQuests.Contains(q.ID))
                                {
                                    ChangeQuestList(_returnableQuests, _progressQuests, q.ID);
                                    ChangeQuestStatus(q.ID, "progress");
                                    // counter counts every tracker this foreach visits, including
                                    // the quest being returned, so this indexes q itself.
                                    int npcID = _trackerQuests[counter].NPC;
                                    // An NPC of another scene gets its lists from AssignQuestsToNPC
                                    // when its scene loads.
                                    if(GameManager.instance.npcManager.npcList.ContainsKey(npcID))
                                    {
                                        NPCBehaviour npc = GameManager.instance.npcManager.npcList[npcID];
                                        npc.ChangeQuestList(npc.GetReturnableQuestList, npc.GetProgressQuestList, q.ID); 
                                    }
                                }
                            }
                            else if(completion >= max)
                            {
                                completion = max;
                            }

                            // Writes the final amount, capped at the maximum when enough items
                            // remain.
                            qs.SetRequirement(completion);
                        }
                    }
                }
                counter++;
            }
        }
    }

    //Makes unavailable quests available once all their prerequisites are completed
    private void CheckPrerequisites()
    {
        for(int i = 0; i <_quests.Count; i++)
        {
            int qID = int.Parse(_quests[i].Attributes["ID"].Value);
            int npcID = int.Parse(_quests[i].SelectSingleNode("requestNPC").InnerText);
            string qStatus = _quests[i].SelectSingleNode("status").InnerText;

            // Only "unavailable" quests are checked; a prerequisites value of "none" never unlocks
            // anything here.
            if(qStatus == "unavailable")
            {
                string prereqs = _quests[i].SelectSingleNode("prerequisites").InnerText;
                List<int> realReqs = new List<int>();

                if(prereqs != "none")
                {
                    // The value is a comma-separated list of quest IDs, for example "2,5". The
                    // quest unlocks when both quests' stored status is "completed", since counter
                    // reaches 2, the list's count.
                    foreach(string str in prereqs.Split(','))
                    {
                        realReqs.Add(int.Parse(str));
                    }

                    int counter = 0;
                    for(int q = 0; q < realReqs.Count; q++)
                    {
                        if(GetQuestInformation(realReqs[q], "status") == "completed")
                            counter++;
                    }
                        
                    if(counter == realReqs.Count)
                    {
                        ChangeQuestStatus(qID, "available");
                        
                        if(GameManager.instance.npcManager.npcList.ContainsKey(npcID))
                        {
                            NPCBehaviour npc = GameManager.instance.npcManager.npcList[npcID];
                            npc.UpdateQuestList(npc.GetAvailableQuestList, qID);
                        }
                        // Added to the manager's available list even when its NPC is not currently
                        // loaded.
                        GetAvailableQuestList.Add(qID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Adding does not check for duplicates; removing drops only the first occurrence and does
    /// nothing if the ID is absent.
    /// </summary>
    public void UpdateQuestList(List<int> questList, int questID, bool addToList = true)
    {
        if(addToList) 
        { 
            questList.Add(questID);
        }
        else 
        { 
            questList.Remove(questID);            

        }
    }
    
    /// <summary>
    /// questID is added to toList even if it was not in fromList.
    /// </summary>
    public void ChangeQuestList(List<int> fromList, List<int> toList, int questID)
    {
        fromList.Remove(questID);
        toList.Add(questID);
    }

    public void ChangeQuestStatus(int questID, string status)
    {
         // Updates every quest element with this ID; an unknown ID changes nothing. This stored
         // text is what the save file keeps and the list builders read.
         for(int i = 0; i < _quests.Count; i++)
        {
            if(_quests[i].Attributes["ID"].Value == questID.ToString())
            {
                _quests[i].SelectSingleNode("status").InnerText = status;
            }
        }
    }
}
