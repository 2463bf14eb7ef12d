using System.Linq;
using UnityEngine;
using Xunit;

public class QuestTests : GameTest
{
    // Walks there; when the teleport to World01 at (-6, 3) lies in the box the way spans, along x
    // then y (or y then x) around it.
    internal static void Walk(float x, float y)
    {
        Vector3 p = Player.transform.position;
        if (Spans(p.x, p.y, x, y))
        {
            if (Spans(p.x, p.y, x, p.y) || Spans(x, p.y, x, y))
            {
                WalkTo(p.x, y);
            }
            else
            {
                WalkTo(x, p.y);
            }
        }
        WalkTo(x, y);
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
    }

    static bool Spans(float x0, float y0, float x1, float y1)
    {
        return System.Math.Max(x0, x1) > -7 && System.Math.Min(x0, x1) < -5 && System.Math.Max(y0, y1) > 2 && System.Math.Min(y0, y1) < 4;
    }

    // Walks up to the NPC of that name (Elder, Smith or Hermit) and opens its dialogue.
    internal static void TalkTo(string npc)
    {
        Vector3 at = GameObject.Find(npc).transform.position;
        Walk(at.x - System.Math.Sign(at.x) * 0.5f, at.y - System.Math.Sign(at.y) * 0.5f);
        Press("Submit");
    }

    // On the selected quest of the open dialogue: Submit shows it, Submit accepts it, Submit
    // opens the dialogue again (the first quest selected).
    internal static void AcceptSelectedQuest()
    {
        Press("Submit");
        Press("Submit");
        Press("Submit");
    }

    // Returns the selected quest of the open dialogue and opens the dialogue again.
    internal static void ReturnSelectedQuest()
    {
        Press("Submit");
        Press("Submit");
    }

    // Throws shurikens at enemies of that kind until that many are dead, walking over what they
    // drop, and holding Block against hits but while walking; each dead one is respawned by its
    // spawner. Throw aims at the first enemy within 5 in the scene's order, so the player stands
    // 4 from the prey, on the far side of any enemy before it.
    internal static void Hunt(int enemyID, int kills)
    {
        for (int round = 0; kills > 0 && round < 150; round++)
        {
            Host.SetButton("Block", true);
            EnemyBehaviour[] alive = Object.FindObjectsOfType<EnemyBehaviour>().Where(e => e.GetRemainingHealth > 0).ToArray();
            int index = System.Array.FindIndex(alive, e => e.referenceID == enemyID);
            if (index < 0)
            {
                Wait(0.5f);
                continue;
            }
            EnemyBehaviour prey = alive[index];
            Vector3 at = prey.transform.position;
            Vector3 me = Player.transform.position;
            EnemyBehaviour before = alive.Take(index).FirstOrDefault(e => (e.transform.position - me).magnitude < 5.5f);
            if (before != null || (me - at).magnitude > 4.5f)
            {
                Vector3 side = before != null ? at - before.transform.position : me - at;
                Vector3 spot = at + side * (4f / side.magnitude);
                Host.SetButton("Block", false);
                Walk(spot.x, spot.y);
                Host.SetButton("Block", true);
            }
            Press("Throw");
            Wait(1.5f);
            if (prey.GetRemainingHealth <= 0)
            {
                kills--;
                Wait(0.2f);
                Host.SetButton("Block", false);
                foreach (Item drop in Object.FindObjectsOfType<Item>().Where(i => i.name.EndsWith("(Clone)")))
                {
                    Walk(drop.transform.position.x, drop.transform.position.y);
                }
            }
        }
        Host.SetButton("Block", false);
        Assert.Equal(0, kills);
    }

    static string Tracker
    {
        get { return Texts("QuestTracker_Panel"); }
    }

    [Fact]
    public void SubmitOpensTheNpcsDialogueWithItsQuestsAndOptionAndCancelClosesIt()
    {
        NewGame();
        WalkTo(2.5f, 0);
        Assert.Equal("Talk - Elder\n", Texts("Interaction_Feedback"));

        Press("Submit");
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
        Assert.Equal("Accept Quest?\n", Texts("QuestList"));
        Assert.Contains("Would you check on him?", Texts("NPC_Dialogue"));
        Press("Submit");
        Assert.Equal("Visit the Hermit\nTalk to the Hermit\n0/1\n", Tracker);
        Press("Submit");
        AcceptSelectedQuest();
        AcceptSelectedQuest();
        Press("Cancel");
        Assert.Contains("Pelts\nCollect Wolf Pelts\n0/2\nSlime Trouble\nDefeat Slimes\n0/3\n", Tracker);

        Hunt(1, 1);
        Assert.Contains("Pelts\nCollect Wolf Pelts\n1/2\nSlime Trouble\nDefeat Slimes\n1/3\n", Tracker);

        TalkTo("Hermit");
        Assert.StartsWith("Visit the Hermit\nTalk to the Hermit\n[Completed]\n", Tracker);
        Assert.Contains("Visit the Hermit [Completed]\n", Texts("Console"));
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
        Assert.Equal(3, Player.inventory.itemsList[40]);

        TalkTo("Elder");
        Assert.Equal("Visit the Hermit\nPelts\nSlime Trouble\n", Texts("QuestList"));
        ReturnSelectedQuest();
        ReturnSelectedQuest();
        Assert.Equal(6, Player.MaxHealth);
        Assert.Equal(6, GameObject.Find("Empty_Lives_Panel").transform.childCount);
        Assert.False(Player.inventory.itemsList.ContainsKey(40));
        Press("Submit");
        Assert.Equal("The fields are quiet again. Take these crystals.\n", Texts("NPC_Dialogue"));
        Assert.Equal("x4\nx2\n", Texts("RewardsList"));
        Press("Submit");
        Assert.Equal("Bringer of Darkness\nBandit Hunt\n", Texts("QuestList"));
        Assert.Equal(new[] { 3, 2, 1 }, Game.questManager.GetCompletedQuestList);
        Assert.Equal(1, Player.inventory.itemsList[50]);
        Press("Cancel");

        TalkTo("Smith");
        Step("Vertical", -1);
        AcceptSelectedQuest();
        Step("Vertical", -1);
        ReturnSelectedQuest();
        Assert.Equal("Reinforce Equipment\n(Repeatable) Crystal Delivery\n", Texts("QuestList"));
        Assert.Equal(3, Player.inventory.itemsList[20]);
        Assert.Contains("Received Item: POTION (1)\n", Texts("Console"));
        Assert.Contains(5, Game.questManager.GetAvailableQuestList);
    }

    [Fact]
    public void ATimedQuestFailsWhenItsMinuteRunsOutAndIsOfferedAgain()
    {
        NewGame();
        TalkTo("Elder");
        AcceptSelectedQuest();
        Press("Cancel");
        TalkTo("Hermit");
        Press("Cancel");
        TalkTo("Elder");
        ReturnSelectedQuest();
        Assert.Equal("Bandit Hunt\nPelts\nSlime Trouble\n", Texts("QuestList"));
        AcceptSelectedQuest();
        Press("Cancel");
        Assert.Equal("Bandit Hunt\n0:59\nDefeat Bandit\n0/1\n", Tracker);

        // The minute is of game time, which a hit from a passing enemy slows for a moment.
        Wait(58);
        Assert.Contains("Bandit Hunt\n0:0", Tracker);
        Wait(3);
        Assert.Equal("Bandit Hunt\nFailed\nDefeat Bandit\nX\n", Tracker);
        Assert.Contains("Failed Quest: Bandit Hunt\n", Texts("Console"));
        Assert.Empty(Game.questManager.TrackedQuests);
        Press("Submit");
        Assert.Equal("Bandit Hunt\nPelts\nSlime Trouble\n", Texts("QuestList"));
    }

    [Fact]
    public void ReturningTheWinQuestShowsTheBannerAndReturnToMenuGoesToTheCredits()
    {
        NewGame();
        TalkTo("Elder");
        Step("Vertical", 1); // up from the first quest wraps to the last, Slime Trouble
        AcceptSelectedQuest();
        Press("Cancel");
        Hunt(1, 3);
        TalkTo("Elder");
        ReturnSelectedQuest();
        AcceptSelectedQuest();
        Press("Cancel");
        Hunt(9, 1);
        TalkTo("Elder");
        Press("Submit");
        Assert.Equal("Victory\n", Texts("WinFeedback_Panel(Clone)"));

        Press("Cancel");
        Press("Cancel");
        Step("Horizontal", 1);
        Press("Submit");
        Assert.Equal(3, Application.loadedLevel);
    }
}
