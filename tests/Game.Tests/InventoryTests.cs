/*
 * Checks the inventory screen, potions, the old key and the smith's upgrade in a new game, driving
 * the menus with Press and Step. Hurt is the shared way to lose a heart so that a potion has
 * something to restore. Hurt leaves Block held, so the caller must release it. Item amounts are
 * read from Player.inventory.itemsList by item key and from the PotionAmount text.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : GameTest
{
    static string Potions
    {
        get { return Texts("PotionAmount"); }
    }

    // Walks into a slime until it takes a heart, then holds Block against more; returns the health
    // left.
    static int Hurt()
    {
        // Loops up to 40 rounds of half a second, 20 seconds in all. Each round walks toward the
        // first living enemy whose referenceID is 1, and the loop stops once health drops below
        // the maximum.
        for (int i = 0; i < 40 && Player.CurrentHealth == Player.MaxHealth; i++)
        {
            EnemyBehaviour slime = System.Array.Find(Object.FindObjectsOfType<EnemyBehaviour>(), e => e.referenceID == 1 && e.GetRemainingHealth > 0);
            if (slime != null)
            {
                Walk(slime.transform.position.x, slime.transform.position.y);
            }
            Wait(0.5f);
        }
        Host.SetButton("Block", true);
        Wait(0.5f);
        // Health must end between 1 and one below the maximum, so a heart can still be restored.
        Assert.InRange(Player.CurrentHealth, 1, Player.MaxHealth - 1);
        return Player.CurrentHealth;
    }

    [Fact]
    public void InventoryShowsItemsAndUsesPotionsAsDoesTheQuickPotion()
    {
        NewGame();
        Hunt(4, 1); // the vessel, for its potion
        Press("Inventory");
        Assert.Equal("x1\nPOTION\n(Usable)\nA small flask that restores one heart.\n", Texts("Inventory_Panel(Clone)"));
        Press("Submit");
        // At full health the potion is refused and its count stays at x1.
        Assert.Contains("Health is currently full, unable to use POTION\n", Texts("Console"));
        Assert.Equal("x1\n", Potions);
        Press("Cancel");
        Assert.Null(GameObject.Find("Inventory_Panel(Clone)"));

        Hunt(2, 1); // a bandit, for a blue crystal
        int health = Hurt();
        Press("Inventory");
        // Moving right selects the blue crystal, whose name shows green; moving back left selects
        // the potion again.
        Step("Horizontal", 1);
        Assert.Equal("BLUE CRYSTAL\nA blue crystal used to reinforce equipment.\n", Texts("InventoryDescriptions(Clone)"));
        Assert.Equal(Color.green, GameObject.Find("ItemName").GetComponent<Text>().color);
        Step("Horizontal", -1);
        Press("Submit");
        Assert.Equal(health + 1, Player.CurrentHealth);
        Assert.Equal("x0\n", Potions);
        // After the potion is used, the panel lists a single amount, x1, the crystal.
        Assert.Equal("x1\n", Texts("Inventory_Panel(Clone)"));
        Press("Inventory");
        // Releases the Block that Hurt left held.
        Host.SetButton("Block", false);
        Assert.Null(GameObject.Find("Inventory_Panel(Clone)"));

        TalkTo("Smith"); // Crystal Delivery pays a potion
        Step("Vertical", -1);
        AcceptSelectedQuest();
        Step("Vertical", -1);
        ReturnSelectedQuest();
        Press("Cancel");
        Assert.Equal("x1\n", Potions);
        health = Hurt();
        // QuickPotionUse drinks a potion without opening the inventory.
        Press("QuickPotionUse");
        Assert.Equal(health + 1, Player.CurrentHealth);
        Assert.Equal("x0\n", Potions);
    }

    [Fact]
    public void TheOldKeyIsCollectedAndOpensDoorThirty()
    {
        NewGame();
        WalkTo(-3, -2.5f);
        // At (-3, -2.5) the door is the interaction target. Without the key, Submit only logs a
        // refusal and the door is still there two seconds later.
        Assert.Equal("Interact - Door\n", Texts("Interaction_Feedback"));
        Press("Submit");
        Assert.Contains("You do not possess the required key to open Door\n", Texts("Console"));
        Wait(2);
        Assert.NotNull(GameObject.Find("Door"));

        WalkTo(3, -2.5f);
        Assert.Equal("Collect - Old Key\n", Texts("Interaction_Feedback"));
        Press("Submit");
        Assert.Null(GameObject.Find("Old Key"));
        // Item key 30 holds the old key.
        Assert.Equal(1, Player.inventory.itemsList[30]);

        WalkTo(-3, -2.5f);
        Press("Submit");
        Assert.Contains("Door Opens\n", Texts("Console"));
        Wait(2);
        // With the key the door opens and is removed within two seconds.
        Assert.Null(GameObject.Find("Door"));
    }

    [Fact]
    public void TheSmithUpgradesTheSwordForCrystals()
    {
        NewGame();
        TalkTo("Smith");
        Press("Submit");
        Wait(0.1f);
        Assert.Equal("Reinforce Equipment\n", Texts("Upgrade Option Text"));
        // Each line reads held/needed for one of the two materials.
        Assert.Equal("0/4\n0/2\n", Texts("ReinforceCosts"));
        Step("Vertical", -1);
        Press("Submit");
        Assert.Equal("Not enough materials, unable to upgrade equipment\n", Texts("Feedback Text"));
        Step("Vertical", -1);
        Step("Horizontal", 1);
        Press("Submit");
        Assert.Equal("Equipment Selected: Shuriken +1\n", Texts("Feedback Text"));
        Press("Cancel");
        Assert.Null(GameObject.Find("NPCUpgrade_Panel(Clone)"));

        TalkTo("Elder");
        Step("Vertical", 1); // Slime Trouble, for its crystals
        AcceptSelectedQuest();
        Press("Cancel");
        Hunt(1, 3);
        TalkTo("Elder");
        ReturnSelectedQuest();
        Press("Cancel");

        int damage = Game.weaponManager.GetMeleeDamage("max");
        TalkTo("Smith");
        Press("Submit");
        Wait(0.1f);
        // The quest reward covers both costs exactly.
        Assert.Equal("4/4\n2/2\n", Texts("ReinforceCosts"));
        Step("Vertical", -1);
        Press("Submit");
        Wait(1);
        // The upgrade runs over time: one second in, its fill is between 0.5 and 0.7, and by two
        // seconds it has finished.
        Assert.InRange(GameObject.Find("Fill").GetComponent<Image>().fillAmount, 0.5f, 0.7f);
        Wait(1);
        Assert.Equal("Successfully upgraded Sword to +2\n", Texts("Feedback Text"));
        Assert.Equal(2, Game.weaponManager.MeleeLevel);
        // Level 2 raises the maximum melee damage by exactly meleeMaxIncreament, and the next
        // level costs 6 and 3.
        Assert.Equal(damage + Game.weaponManager.meleeMaxIncreament, Game.weaponManager.GetMeleeDamage("max"));
        Assert.Equal("0/6\n0/3\n", Texts("ReinforceCosts"));
        // Item key 21 is removed from itemsList entirely rather than left at zero.
        Assert.False(Player.inventory.itemsList.ContainsKey(21));
        Press("Cancel");
        Assert.Null(GameObject.Find("NPCUpgrade_Panel(Clone)"));
    }
}
