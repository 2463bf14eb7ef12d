/*
 * Checks enemy life cycles in a new game. It covers spawned enemies attacking, dying, fading,
 * dropping loot and respawning, the breakable vessel, the pillar that starts its spawner, and the
 * boss bar. Kills go through ThrowUntilDead, which taps Throw on a timer until the enemy's
 * remaining health is 0. Block is usually held during a kill so the player survives the fight.
 */
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    [Fact]
    public void MeleeAndRangedEnemiesAttackThenDieFadeDropLootAndRespawn()
    {
        NewGame();
        Wait(4);
        // After four seconds the melee enemy is no longer at (10, 0, 0), so it has moved.
        Assert.NotEqual(new Vector3(10, 0, 0), Spawned("Melee Spawner").transform.position);
        Fight("Melee Spawner", 8f, -1f, 2, "Wolf Pelt(Clone)");
        WalkTo(-8f, -3f);
        // The slime's slashes leave too few hearts for the bandit: R restores them.
        Host.PressKey(KeyCode.R);
        Host.Frame();
        Fight("Range Spawner", -8f, 6f, 1, "Blue Crystal(Clone)");
    }

    [Fact]
    public void WalkingOverLootPicksItUp()
    {
        NewGame();
        WalkTo(3f, 3f);
        Press("Throw");
        Wait(1);
        Vector3 potion = GameObject.Find("Potion(Clone)").transform.position;
        WalkTo(potion.x, potion.y);
        Assert.Null(GameObject.Find("Potion(Clone)"));
        // Item key 1 holds the potion count.
        Assert.Equal(1, Player.inventory.itemsList[1]);
        Assert.Equal("x1\n", Texts("PotionAmount"));
    }

    [Fact]
    public void TheVesselBreaksDropsLootAndIsRemoved()
    {
        NewGame();
        WalkTo(3f, 3f);
        Press("Throw");
        Wait(0.3f);
        Assert.True(GameObject.Find("Vessel").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("VesselBrownBreak"));
        Assert.NotNull(GameObject.Find("Potion(Clone)"));
        Wait(0.5f);
        Assert.Null(GameObject.Find("Vessel"));
    }

    [Fact]
    public void HittingThePillarStartsItsSpawnerAndDestroyingItRemovesIt()
    {
        NewGame();
        WalkTo(-8f, -3f);
        WalkTo(-9f, -6f);
        Assert.Null(Spawned("Pillar Spawner"));
        Press("Throw");
        Wait(1);
        Assert.NotNull(Spawned("Pillar Spawner"));

        ThrowUntilDead(GameObject.Find("Pillar").GetComponent<EnemyBehaviour>());
        Wait(0.1f);
        Assert.Null(GameObject.Find("Pillar Spawner"));
        Assert.Null(GameObject.Find("Pillar"));
    }

    [Fact]
    public void TheBossBarShowsOnEnteringTheBossAreaAndEmptiesAsTheBossDies()
    {
        NewGame();
        WalkTo(10.5f, -8f);
        Assert.Equal("Bringer of Darkness\n", Texts("BossName"));
        Assert.Equal(1f, BossBar());

        EnemyBehaviour boss = GameObject.Find("Bringer of Darkness").GetComponent<EnemyBehaviour>();
        Press("Throw");
        Wait(0.5f);
        // The bar's fill mirrors the boss's remaining-health fraction.
        Assert.Equal(boss.GetRemainingHealth, BossBar());
        Assert.True(BossBar() < 1f);

        // Block is held for the whole fight so the boss's hits are blocked while the throws land.
        Host.SetButton("Block", true);
        ThrowUntilDead(boss);
        Host.SetButton("Block", false);
        Assert.Equal(0f, BossBar());
        Wait(5);
        Assert.Null(GameObject.Find("BossName"));
    }

    // Stands at (x, y) while the spawner's enemy hurts the player that many times, a heart each,
    // then kills it with throws behind the shield and watches it drop its loot, fade out without
    // hurting the player, go and come back.
    void Fight(string spawner, float x, float y, int hits, string loot)
    {
        WalkTo(x, y);
        int health = Player.CurrentHealth;
        // Each hit is given 2.5 seconds: for two hits the player stands still for 5 seconds and
        // must lose exactly two hearts.
        Wait(hits * 2.5f);
        Assert.Equal(health - hits, Player.CurrentHealth);

        EnemyBehaviour enemy = Spawned(spawner);
        Host.SetButton("Block", true);
        ThrowUntilDead(enemy);
        Host.SetButton("Block", false);
        health = Player.CurrentHealth;
        Assert.NotNull(GameObject.Find(loot));
        Wait(1);
        // A second after death the alpha lies strictly between 0.01 and 0.99, so the enemy is
        // mid-fade. A second later the enemy is gone.
        Assert.InRange(enemy.GetComponent<Renderer>().material.color.a, 0.01f, 0.99f);
        Wait(1);
        Assert.True(enemy == null);
        Assert.Equal(health, Player.CurrentHealth);
        Wait(5);
        // Five seconds later the spawner holds a new enemy at full health, 1.
        Assert.Equal(1f, Spawned(spawner).GetRemainingHealth);
    }

    static void ThrowUntilDead(EnemyBehaviour enemy)
    {
        // Runs at most 1800 frames, 30 seconds at 60 frames each. Throw is down on frame 0 and
        // every 96th frame after, one throw per 1.6 seconds. The loop stops as soon as health
        // reaches 0.
        for (int frame = 0; frame < 60 * 30 && enemy.GetRemainingHealth > 0; frame++)
        {
            Host.SetButton("Throw", frame % 96 == 0);
            Host.Frame();
        }
        // Releases Throw so no press leaks into the next step.
        Host.SetButton("Throw", false);
        Assert.Equal(0f, enemy.GetRemainingHealth);
    }

    static EnemyBehaviour Spawned(string spawner)
    {
        // Returns the first enemy under the spawner, or null while it has none, as the pillar test
        // expects before the pillar is hit.
        return GameObject.Find(spawner).GetComponentInChildren<EnemyBehaviour>();
    }

    static float BossBar()
    {
        return GameObject.Find("Fill").GetComponent<UnityEngine.UI.Image>().fillAmount;
    }
}
