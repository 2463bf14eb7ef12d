/*
 * Plays quest flows through Submit and Cancel presses and reads the resulting UI panel text, one
 * line per entry, each ending in "\n". The tests cover offering, accepting, tracking, completing,
 * returning, timed failure and the winning quest. They also read the quest manager's lists, where
 * the Elder's first quests appear as ids 3, 2 and 1.
 */
using UnityEngine;
using Xunit;

public class QuestTests : GameTest
{
    /// <summary>
    /// The tracker shows each tracked quest as its name, its objective and its progress, such as
    /// 0/2, [Completed] or X.
    /// </summary>
    static string Tracker
    {
        get { return Texts("QuestTracker_Panel"); }
    }

    [Fact]
    public void SubmitOpensTheNpcsDialogueWithItsQuestsAndOptionAndCancelClosesIt()
    {
        NewGame();
        WalkTo(2.5f, 0);
        // At (2.5, 0) the Elder's talk prompt shows. It hides while his dialogue is open and comes
        // back after Cancel.
        Assert.Equal("Talk - Elder\n", Texts("Interaction_Feedback"));

        Press("Submit");
        // The panel lists the NPC's name, the greeting and one line per offered quest.
        Assert.Equal("Elder\nWelcome, traveller. The village needs help.\nVisit the Hermit\nPelts\nSlime Trouble\n", Texts("NPC_Panel"));
        Assert.Null(GameObject.Find("Interaction_Feedback"));

        Press("Cancel");
        Assert.Null(GameObject.Find("NPC_Panel"));
        Assert.Equal("Talk - Elder\n", Texts("Interaction_Feedback"));
        Assert.False(Game.IsPaused);

        TalkTo("Smith");
        Assert.Equal("Smith\nBring me crystals and I will reinforce your gear.\nReinforce Equipment\n(Repeatable) Crystal Delivery\n", Texts("NPC_Panel"));
    }

    [Fact]
    public void AcceptedQuestsCountKillsCollectedItemsAndTalks()
    {
        NewGame();
        TalkTo("Elder");
        Press("Submit");
        // The first Submit asks to accept the quest. The second accepts it, and the tracker starts
        // its talk count at 0/1.
        Assert.Equal("Accept Quest?\n", Texts("QuestList"));
        Assert.Contains("Would you check on him?", Texts("NPC_Dialogue"));
        Press("Submit");
        Assert.Equal("Visit the Hermit\nTalk to the Hermit\n0/1\n", Tracker);
        Press("Submit");
        AcceptSelectedQuest();
        AcceptSelectedQuest();
        Press("Cancel");
        Assert.Contains("Pelts\nCollect Wolf Pelts\n0/2\nSlime Trouble\nDefeat Slimes\n0/3\n", Tracker);

        // After Hunt(1, 1), the pelt count and the slime count each rise by one.
        Hunt(1, 1);
        Assert.Contains("Pelts\nCollect Wolf Pelts\n1/2\nSlime Trouble\nDefeat Slimes\n1/3\n", Tracker);

        TalkTo("Hermit");
        Assert.StartsWith("Visit the Hermit\nTalk to the Hermit\n[Completed]\n", Tracker);
        Assert.Contains("Visit the Hermit [Completed]\n", Texts("Console"));
        // Quest 3 is now returnable, and the Elder's first child sprite switches to the completed
        // mark.
        Assert.Equal(new[] { 3 }, Game.questManager.GetReturnableQuestList);
        Assert.Equal("CompletedQuest", GameObject.Find("Elder").transform.GetChild(0).GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ReturnedQuestsTakeTheirItemsPayRewardsAndUnlockTheNext()
    {
        NewGame();
        TalkTo("Elder");
        AcceptSelectedQuest();
        AcceptSelectedQuest();
        AcceptSelectedQuest();
        Press("Cancel");
        Hunt(1, 3);
        TalkTo("Hermit");
        Press("Cancel");
        // Three of item 40 are held before the returns.
        Assert.Equal(3, Player.inventory.itemsList[40]);

        TalkTo("Elder");
        Assert.Equal("Visit the Hermit\nPelts\nSlime Trouble\n", Texts("QuestList"));
        ReturnSelectedQuest();
        ReturnSelectedQuest();
        // The two returns raise max health to 6, and the empty heart panel grows to match. They
        // also take every item 40, so the key is removed rather than left at zero.
        Assert.Equal(6, Player.MaxHealth);
        Assert.Equal(6, GameObject.Find("Empty_Lives_Panel").transform.childCount);
        Assert.False(Player.inventory.itemsList.ContainsKey(40));
        Press("Submit");
        Assert.Equal("The fields are quiet again. Take these crystals.\n", Texts("NPC_Dialogue"));
        Assert.Equal("x4\nx2\n", Texts("RewardsList"));
        Press("Submit");
        // By now all three first quests are completed, and the Elder offers the next two.
        Assert.Equal("Bringer of Darkness\nBandit Hunt\n", Texts("QuestList"));
        Assert.Equal(new[] { 3, 2, 1 }, Game.questManager.GetCompletedQuestList);
        Assert.Equal(1, Player.inventory.itemsList[50]);
        Press("Cancel");

        TalkTo("Smith");
        // One step down selects the second quest, the repeatable delivery, before it is accepted
        // and returned.
        Step("Vertical", -1);
        AcceptSelectedQuest();
        Step("Vertical", -1);
        ReturnSelectedQuest();
        // The repeatable quest stays in the list after it is returned, and id 5 remains available.
        Assert.Equal("Reinforce Equipment\n(Repeatable) Crystal Delivery\n", Texts("QuestList"));
        Assert.Equal(3, Player.inventory.itemsList[20]);
        Assert.Contains("Received Item: POTION (1)\n", Texts("Console"));
        Assert.Contains(5, Game.questManager.GetAvailableQuestList);
    }

    [Fact]
    public void ATimedQuestFailsWhenItsMinuteRunsOutAndIsOfferedAgain()
    {
        NewGame();
        VisitTheHermit();
        TalkTo("Elder");
        ReturnSelectedQuest();
        Assert.Equal("Bandit Hunt\nPelts\nSlime Trouble\n", Texts("QuestList"));
        AcceptSelectedQuest();
        Press("Cancel");
        // The timer starts at 0:59 and counts down on the tracker.
        Assert.Equal("Bandit Hunt\n0:59\nDefeat Bandit\n0/1\n", Tracker);

        // The minute is of game time; the shield stops the slashes of a passing slime.
        Host.SetButton("Block", true);
        Wait(58);
        // A "0:0" prefix means fewer than ten seconds are left.
        Assert.Contains("Bandit Hunt\n0:0", Tracker);
        Wait(3);
        Host.SetButton("Block", false);
        // Once time runs out, the tracker marks the quest Failed with X in place of its count. The
        // console logs the failure and the quest is no longer tracked.
        Assert.Equal("Bandit Hunt\nFailed\nDefeat Bandit\nX\n", Tracker);
        Assert.Contains("Failed Quest: Bandit Hunt\n", Texts("Console"));
        Assert.Empty(Game.questManager.TrackedQuests);
        Press("Submit");
        Assert.Equal("Bandit Hunt\nPelts\nSlime Trouble\n", Texts("QuestList"));

        // It fails in World01 too, away from the Elder, and is his to offer again back home.
        AcceptSelectedQuest();
        Press("Cancel");
        // (-6, 2.5) is the teleport into World01, so the second attempt runs out away from the
        // Elder.
        WalkTo(-6, 2.5f);
        Wait(62);
        Assert.Empty(Game.questManager.TrackedQuests);
        WalkTo(2.5f, 0);
        // The wait lets the return to the home scene finish before talking.
        Wait(1);
        TalkTo("Elder");
        Assert.Equal("Bandit Hunt\nPelts\nSlime Trouble\n", Texts("QuestList"));
    }

    [Fact]
    public void ReturningTheWinQuestShowsTheBannerAndReturnToMenuGoesToTheCredits()
    {
        NewGame();
        TalkTo("Elder");
        // The wait and hunt below complete Slime Trouble. Returning it makes the next quest
        // available, and that quest is accepted.
        Step("Vertical", 1); // up from the first quest wraps to the last, Slime Trouble
        AcceptSelectedQuest();
        Press("Cancel");
        Hunt(1, 3);
        TalkTo("Elder");
        ReturnSelectedQuest();
        AcceptSelectedQuest();
        Press("Cancel");
        // Hunt(9, 1) completes the quest that triggers the Victory banner on return.
        Hunt(9, 1);
        TalkTo("Elder");
        Press("Submit");
        Assert.Equal("Victory\n", Texts("WinFeedback_Panel(Clone)"));

        // The two Cancels leave the dialogue and open the pause menu. Its second button then loads
        // level 3 instead of the Menu's level 2.
        Press("Cancel");
        Press("Cancel");
        Step("Horizontal", 1);
        Press("Submit");
        Assert.Equal(3, Application.loadedLevel);
    }
}
