/*
 * Kill requirement for one target ID whose progress must reach checkAmount.
 */
using UnityEngine;
public class QuestKill : Quest
{    
    public QuestKill (int killID, int checkAmount)
    {
        _reqID = killID;
        _completionMax = checkAmount;

        requirementStart = RequirementTypes.KILL;
        requirementType = requirementStart;
    }
}
