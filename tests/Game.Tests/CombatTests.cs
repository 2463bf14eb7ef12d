/*
 * Plays combat in a new game through simulated frames: where a thrown shuriken goes, poke and
 * block, the combo skills, losing hearts down to death and the reload, and the R restore. Each
 * test moves the player with WalkTo, feeds input through Press or Host and advances time with Wait
 * or Host.Frame. Later assertions therefore depend on the position and time the earlier steps left
 * behind. The static helpers at the end look up objects by scene name and read their state.
 */
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
    [Fact]
    public void ThrowAimsAtAnEnemyWithinFiveElseAheadPokeHitsOnContactAndBlockStopsTheHit()
    {
        NewGame();
        // Touching an enemy deals the damage of the last attack: 0 before any; a poke then hits it.
        WalkTo(4.5f, 3f);
        Assert.Equal(1f, Health("Vessel"));
        Press("Poke");
        Assert.Equal(0f, Health("Vessel"));

        WalkTo(0f, -6f);
        Press("Throw");
        // No enemy within 5: the shuriken flies the way the player faces.
        Assert.Equal(new Vector2(0, -15), Body("Player shuriken(Clone)").velocity);
        // Mostly left with a slight tilt up, the player faces left.
        Host.SetAxis("Horizontal", -1);
        Host.SetAxis("Vertical", 0.1f);
        // One frame of these axes is enough to turn the player, and zeroing the axes right after
        // stops further walking.
        Host.Frame();
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 0);
        Wait(2f);
        Press("Throw");
        Assert.True(new Vector2(-15, 0) == Body("Player shuriken(Clone)").velocity);

        // The bandit is 4.3 away, up and to the left of the player, who faces up.
        WalkTo(-8f, 4.2f);
        Wait(1.6f);
        Press("Throw");
        Wait(0.5f);
        Assert.True(Health("Enemy Range(Clone)") < 1f);

        // Block stays held to the end of the test, so four seconds of hits are all blocked and
        // health stays at the full 5.
        Host.SetButton("Block", true);
        Wait(4);
        Assert.Equal(5, Player.CurrentHealth);
        Assert.Contains("Attack Blocked!", Texts("Console"));
    }

    [Fact]
    public void CombosFillTheTrackerCastWithABannerAndDamageAndRefuseDuringCooldown()
    {
        NewGame();
        WalkTo(3f, 3f);
        Press("Block");
        Press("Poke");
        // Each combo input lights one tracker slot, so two inputs light two.
        Assert.Equal(2, LitTrackerSlots());
        Press("Throw");
        // Block, Poke, Throw completes HEAVEN STRIKE, which also finishes off the vessel.
        Assert.Equal("HEAVEN STRIKE\n", Texts("SkillCastFeedback_Panel(Clone)"));
        Assert.Equal(0f, Health("Vessel"));

        Press("Block");
        Press("Poke");
        Press("Throw");
        Assert.Contains("Unable to Cast Skill, HEAVEN STRIKE is still in effect", Texts("RequirementUpdater_Panel"));

        // After a second the earlier skill no longer refuses casting, so Poke, Poke, Throw casts
        // DRAGON BREATH.
        Wait(1);
        Press("Poke");
        Press("Poke");
        Press("Throw");
        Assert.Equal("DRAGON BREATH\n", Texts("SkillCastFeedback_Panel(Clone)"));
        Assert.NotNull(GameObject.Find("Particle_SlashProjectile(Clone)"));

        Wait(1);
        Press("Throw");
        Press("Throw");
        Press("Block");
        Press("Poke");
        // A four-input combo casts NINJA WRATH, which marks the bullet under the player as
        // special.
        Assert.Equal("NINJA WRATH\n", Texts("SkillCastFeedback_Panel(Clone)"));
        Assert.True(Player.GetComponentInChildren<BulletBehaviour>().isSpecial);
    }

    [Fact]
    public void HitsTakeHeartsWarnOfLowHealthAndDeathReloadsTheLastSave()
    {
        NewGame();
        WalkTo(0f, -3f);
        // Submit at y -3 sets the point the reload returns to, which the last assertion checks.
        Press("Submit");
        Wait(2);
        WalkTo(-8f, -3f);
        WalkTo(-8f, 6f);
        Wait(4);
        // Four seconds near the bandit at (-8, 6) cost at least one heart but not all five, and
        // the hearts panel has one child per heart.
        Assert.InRange(Player.CurrentHealth, 1, 4);
        Assert.Equal(Player.CurrentHealth, GameObject.Find("Lives_Panel").transform.childCount);

        WaitFor(() => Player.CurrentHealth == 2, 10);
        Assert.Equal("Low Health\n", Texts("LowHealthFeedback_Panel(Clone)"));

        WaitFor(() => Player.Dead, 10);
        // The death panel shows only after 5.5 more seconds. Ten seconds later the game has
        // reloaded with full health, back at y -3.
        Wait(5.5f);
        Assert.Equal("You Died\n", Texts("Death_Panel(Clone)"));

        Wait(10);
        Assert.False(Player.Dead);
        Assert.Equal(5, Player.CurrentHealth);
        Assert.Equal(-3f, Player.transform.position.y, 1);
    }

    [Fact]
    public void RRestoresHealthAndHearts()
    {
        NewGame();
        WalkTo(-8f, -3f);
        WalkTo(-8f, 6f);
        Wait(4);
        Assert.True(Player.CurrentHealth < 5);

        Host.PressKey(KeyCode.R);
        Host.Frame();
        Host.Frame();
        Assert.Equal(5, Player.CurrentHealth);
        Assert.Equal(5, GameObject.Find("Lives_Panel").transform.childCount);
        Assert.Equal(5, GameObject.Find("Empty_Lives_Panel").transform.childCount);
    }

    /// <summary>
    /// Runs at most seconds * 60 frames (600 for 10 seconds) and stops early once done is true,
    /// then always runs one extra frame. It never fails on timeout, so the caller's next assertion
    /// must catch that case.
    /// </summary>
    static void WaitFor(System.Func<bool> done, float seconds)
    {
        for (int frame = 0; frame < seconds * 60 && !done(); frame++)
        {
            Host.Frame();
        }
        Host.Frame();
    }

    static Rigidbody2D Body(string name)
    {
        return GameObject.Find(name).GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Remaining health is a fraction: 1 for an untouched enemy and 0 when dead.
    /// </summary>
    static float Health(string name)
    {
        return GameObject.Find(name).GetComponent<EnemyBehaviour>().GetRemainingHealth;
    }

    static int LitTrackerSlots()
    {
        int lit = 0;
        foreach (Transform slot in GameObject.Find("ComboTracker").transform)
        {
            // A slot counts as lit when its x scale is above 1.
            lit += slot.localScale.x > 1 ? 1 : 0;
        }
        return lit;
    }
}
