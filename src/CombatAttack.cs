using System;
using UnityEngine;
using SkillEffect = SkillEffectManager.SkillTypes;

/// <summary>
/// Contains the properties of all the attacks used by the player
/// </summary>
[Serializable]
[RequireComponent(typeof(Rigidbody2D))]
public class CombatAttack
{
    #region Variables
    /// <summary>
    /// All the possible combat skilsl the player can cast
    /// </summary>
    public enum AttackSkill { HEAVENSTRIKE, DRAGONBREATH, NINJAWRATH };
    /// <summary>
    /// All the possible keys that can be used to combat attack
    /// </summary>
    public enum InputType { DEFENCE, POKE, THROW };

    [Tooltip("Name of this attack for reference")]
    [Header("Attack Name")] // Unity tag
    public string referenceName;

    [Tooltip("Name of this attack")]
    public AttackSkill attack;

    [Tooltip("Player will be able to use skill after a certain period of time")]
    [Range(0.1f, 5.0f)] // Unity tag
    public float cooldownTimer = 2.5f;

    private float _curCdTimer = 0.0f;

    [Header("Skill Type")] // Unity tag
    public SkillEffect attackType;

    [Tooltip("How far the attack will affect")]
    public float skillRange = 0.0f;

    [Header("Combination Keys to Execute Attack - Sequential")] // Unity tag
    [Tooltip("What keys will activate this attack")]
    public InputType[] inputKey;

    [Tooltip("Buffer time between buttons while executing the attack")]
    public float allowedTime = 0.3f;

    private int _currentIndex = 0;
    private float _timeLastButtonPressed = 0f;
    public bool skillOnCooldown = false;

    [Header("Damage Percentage of Base")] // Unity tag
    [Range(0, 1000)]
    public int minDamage = 2;

    [Range(0, 1000)]
    public int maxDamage = 5;
    #endregion

    #region Helpers
    /// <summary>
    /// Begins to check for the combo buttons pressed. If the combo is correctly executes
    /// then skill is activated, otherwise display skill not used
    /// </summary>
    /// <returns>returns true once the combo is completed and the skill is cast</returns>
    public bool Check()
    {
        // A gap longer than allowedTime since the last matched key drops the combo back to its
        // first key; at the default 0.3 s, a second key 0.31 s after the first starts over.
        if (_currentIndex > 0 && Time.time > _timeLastButtonPressed + allowedTime)
        {
            ResetCombo();
        }

        // An empty inputKey array never matches or casts, so the skill stays unusable rather than
        // firing every frame.
        if (_currentIndex < inputKey.Length)
        {
            // Only the key expected at _currentIndex advances the combo; a wrong key is ignored,
            // not counted as a failure, and the combo still expires on the timer.
            if ((inputKey[_currentIndex] == InputType.DEFENCE && Input.GetButtonDown("Block")) ||
                (inputKey[_currentIndex] == InputType.THROW && Input.GetButtonDown("Throw")) ||
                (inputKey[_currentIndex] == InputType.POKE && Input.GetButtonDown("Poke")))
            {
                // The tracker is updated with the index before it advances, so the UI sees 0 for
                // the first key of the combo.
                GameManager.instance.uiManager.UpdateComboTracker(_currentIndex);
                _timeLastButtonPressed = Time.time;
                _currentIndex++;
            }

            // A completed combo is cleared in both branches, so a full sequence entered during
            // cooldown has to be typed again once the cooldown ends.
            if (!skillOnCooldown)
            {
                if (_currentIndex >= inputKey.Length)
                {
                    ResetCombo();
                    // The cooldown only counts down while skillOnCooldown is set and StartCooldown
                    // is called each frame by the owner.
                    _curCdTimer = cooldownTimer;

                    GameManager.instance.uiManager.ShowComboSkillCast(referenceName.ToUpper());

                    skillOnCooldown = true;
                    // Returns true only on the frame the last key completes the combo off
                    // cooldown; the caller must cast the effect then.
                    return true;
                }
            }
            else
            {
                if (_currentIndex >= inputKey.Length)
                {
                    ResetCombo();

                    GameManager.instance.uiManager.UpdateTracker("Unable to Cast Skill, " +
                      referenceName.ToUpper() + " is still in effect", true);
                }
            }
        }

        return false;
    }
    
    /// <summary>
    /// Reset the current combination of keys
    /// </summary>
    public void ResetCombo()
    {
        _currentIndex = 0;
        // Clears the shared combo UI, so resetting any one attack wipes the tracker for all of
        // them.
        GameManager.instance.uiManager.ResetAllTracker();
    }

    /// <summary>
    /// Counts down the skill's cooldown timer and ends the cooldown when it runs out
    /// </summary>
    public void StartCooldown()
    {
        // Uses frame time, so the countdown must be called once per frame; a 2.5 s cooldown is
        // about 150 calls at 60 fps.
        _curCdTimer -= Time.deltaTime;

        // Can overshoot below zero; the next cast overwrites it with cooldownTimer, so the
        // leftover does not carry over.
        if (_curCdTimer <= 0.0f)
        {
            skillOnCooldown = false;
        }
    }

    /// <summary>
    /// Cast the attack skill and the skill's effect based on the skill type
    /// </summary>
    /// <param name="damage">The damage of the attack</param>
    public void CastSkillEffect(int damage)
    {
        GameObject enemyHitParticle = null;
        GameObject castParticle = null;
        GameObject projectileObj = null;
        PlayerBehaviour player = GameManager.instance.player;
        // z is forced to -1 so the spawned effects draw in front of the 2D scene.
        Vector3 spawnPos = new Vector3(
            player.transform.position.x,
            player.transform.position.y,
            -1.0f);

        switch (attack)
        {
            #region Heavenstrike
            // Releses circular area of effect around the player damaging all enemies alive inside it
            case AttackSkill.HEAVENSTRIKE:
                enemyHitParticle = Resources.Load<GameObject>
                  ("FeedbackParticles/Particle_Lightning_EnemyHit");

                castParticle = Resources.Load<GameObject>
                  ("FeedbackParticles/Particle_Lightning");

                GameManager.instance.skillEffectManager.CastSkill(damage, enemyHitParticle, spawnPos,
                  3.0f, 2.0f, attackType, skillRange, 3, true, castParticle);
                break;
            #endregion

            #region Ninja Wrath
            // Release a special projectile locked on the player
            case AttackSkill.NINJAWRATH:
                enemyHitParticle = Resources.Load<GameObject>
                  ("FeedbackParticles/Particle_Lightning_EnemyHit");

                castParticle = Resources.Load<GameObject>
                  ("FeedbackParticles/Particle_Rasen2");

                projectileObj = 
                  UnityEngine.Object.Instantiate(
                  Resources.Load<GameObject>("Items/Player shuriken"), spawnPos, player.transform.rotation);

                // The rigidbody is removed so the parented projectile follows the player instead
                // of being moved by physics.
                UnityEngine.Object.Destroy(projectileObj.GetComponent<Rigidbody2D>());

                // Locks it on the player
                projectileObj.transform.SetParent(player.transform);
                // The tint marks the special projectile: blue at 60% opacity.
                projectileObj.GetComponent<SpriteRenderer>().color = new Color(0.0f, 0.0f, 1.0f, 0.6f);
                projectileObj.GetComponent<BulletBehaviour>().isSpecial = true;

                // Sets properties of the object
                projectileObj.GetComponent<BulletBehaviour>().SetDamage(damage);
                projectileObj.AddComponent<DestroyBehaviour>();
                projectileObj.GetComponent<DestroyBehaviour>().
                  SetDestroyProperties(DestroyBehaviour.DestroyTypes.SPRITEFADE, 1.0f, 5.0f);

                GameManager.instance.skillEffectManager.CastSkill(damage, enemyHitParticle, spawnPos, 
                  1.0f, 5.0f, attackType, skillRange, 5, true, castParticle, true);
                break;
            #endregion

            #region Dragon Breath
            // Release a projectile in the player's last direction that damages enemies
            case AttackSkill.DRAGONBREATH:
                castParticle = Resources.Load<GameObject>
                  ("FeedbackParticles/Particle_Slash");

                projectileObj =
                  UnityEngine.Object.Instantiate(Resources.Load<GameObject>
                  ("FeedbackParticles/Particle_SlashProjectile"), spawnPos, player.LastRotation);

                projectileObj.GetComponent<BulletBehaviour>().SetDamage(damage);
                projectileObj.GetComponent<BulletBehaviour>().
                  ShootToTarget(player.transform.position + player.LastDirection);

                // Damage 0 here because the launched projectile carries the damage; the skill
                // effect only supplies cast visuals and range feedback, with enemyHitParticle left
                // null.
                GameManager.instance.skillEffectManager.CastSkill(0, enemyHitParticle, spawnPos, 
                  0.2f, 0.0f, attackType, skillRange, 5, true, castParticle, true);

                GameManager.instance.SlowTime(0.85f, 0.2f, 1.0f);
                break;
            #endregion

            default:
                break;
        }
    }
    #endregion

    #region Properties
    /// <summary>
    /// The first button pressed of the attack
    /// </summary>
    public int CurrentIndex
    {
        get { return _currentIndex; }
    }
    #endregion
}
