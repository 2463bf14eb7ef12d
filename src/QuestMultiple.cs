using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Quest made of sub-quests; it completes only when every requirement reports COMPLETED, and with a
/// timer only if that happens before the timer reaches zero.
/// </summary>
public class QuestMultiple : Quest {
	
	private bool _requirementsCompleted = false;
	private List<Quest> _requirements = new List<Quest>();
	
	public QuestTimer timer;
	public bool removingQuest = false;
	
	public QuestMultiple(int questID, int npcID) {
		_ID = questID;
		_NPC = npcID;
	}
	
	public void AddRequirements(Quest req) {
		_requirements.Add(req);
	}
	
	public void RemoveRequirements(Quest req) {
		_requirements.Remove(req);
	}
	
	/// <summary>
	/// Also updates completion state as a side effect, so calling it is what lets the quest finish.
	/// </summary>
	public int GetCompletionCount() {
		int counter = 0;
		
		foreach (Quest req in _requirements) {
			if (req.requirementType == RequirementTypes.COMPLETED) {
				counter++;
			}
		}
		
		// Check completion status
		CheckCompletionStatus(counter);
		
		return counter;
	}
	
	/// <summary>
	/// With a timer attached, completion is left to CheckTimer so the timer can be stopped first.
	/// </summary>
	private void CheckCompletionStatus(int completedRequirements) {
		if (completedRequirements == _requirements.Count) {
			_requirementsCompleted = true;
			
			if (timer == null) {
				requirementType = RequirementTypes.COMPLETED;
			}
		}
	}
	
	public void CheckTimer(float time) {
		if (timer != null) {
			timer.CountdownTimer(time);

			// Requirements met while time was left complete the quest, even if this tick took the
			// timer to zero; at zero with requirements unmet the quest fails.
			if (timer.GetTimer != 0 || _requirementsCompleted) {
				if (_requirementsCompleted) {
					timer.DeactivateTimer();
					requirementType = RequirementTypes.COMPLETED;
				}
			} else if (timer.GetTimer == 0 && _requirementsCompleted == false) {
				string questName = "Failed Quest: " + GameManager.instance.questManager.GetQuestInformation(ID, "name");
				GameManager.instance.uiManager.UpdateTracker(questName, true, null);
				DisableQuestTracking();
			}
		}
	}
	
	/// <summary>
	/// Marks the quest FAILED and flags it for removal, striking out each requirement's tracker
	/// entry.
	/// </summary>
	private void DisableQuestTracking() {
		requirementType = RequirementTypes.FAILED;
		removingQuest = true;
		
		foreach (Quest req in _requirements) {
			GameManager.instance.uiManager.UpdateTracker("X", false, req.GetTracker());
		}
	}
	
	/// <summary>
	/// Moves the quest from in-progress back to available on both the manager and the owning NPC,
	/// then stops tracking it. An NPC of another scene gets its lists when its scene loads.
	/// </summary>
	public void ResetQuest() {
		QuestManager questManager = GameManager.instance.questManager;
		NPCBehaviour npc;
		GameManager.instance.npcManager.npcList.TryGetValue(NPC, out npc);
		
		questManager.ChangeQuestList(questManager.GetProgressQuestList, questManager.GetAvailableQuestList, ID);
		if (npc) npc.ChangeQuestList(npc.GetProgressQuestList, npc.GetAvailableQuestList, ID);
		questManager.TrackedQuests.Remove(this);
		questManager.ChangeQuestStatus(_ID, "available");
	}
	
	public List<Quest> GetRequirementsList {
		get {
			return _requirements;
		}
	}
}
