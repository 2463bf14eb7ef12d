/// <summary>
/// Builds a TALK requirement that stores an NPC ID as its target and checkAmount as its completion
/// maximum.
/// </summary>
public class QuestTalk : Quest {

	public QuestTalk(int npcID, int checkAmount) {
		_reqID = npcID;
		_completionMax = checkAmount;
		
		requirementStart = RequirementTypes.TALK;
		requirementType = requirementStart;
	}
}
