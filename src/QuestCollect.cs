/*
 * Collection requirement for one item ID. Progress starts at the player's current count of that
 * item, if any is held, and must reach checkAmount.
 */
using UnityEngine;
public class QuestCollect : Quest
{
    public QuestCollect (int itemID, int checkAmount)
    {
        _reqID = itemID;

        if(GameManager.instance.player.inventory.itemsList.ContainsKey(itemID))
            _completionAmount = GameManager.instance.player.inventory.itemsList[itemID];

        _completionMax = checkAmount;

        requirementStart = RequirementTypes.COLLECT;
        requirementType = requirementStart;
    }
}
