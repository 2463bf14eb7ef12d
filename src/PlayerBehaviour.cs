using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Contains all the player's movement, health and actions
/// </summary>
public class PlayerBehaviour : MonoBehaviour
{
    #region Variables
    /// <summary>
    /// Low-health warning rule: either 20% of max health or 2 hearts, chosen by
    /// CheckHealthReference.
    /// </summary>
    private int _percentageHealthWarning = 20;
    private int _numHealthWarning = 2;

    [Header("Player's inventory")]
    public Inventory inventory;

    [Tooltip("Default speed of the character")]
    [Header("Movement speed")] // Unity tag
    public float moveSpeed = 150.0f;

    [Tooltip("Sprint speed of the character")]
    public float sprintSpeed = 300.0f;

    private Animator _anim;
    /// <summary>
    /// Starts facing down, matching the 180° default rotation below, so a first throw without
    /// movement goes downward.
    /// </summary>
    private Vector3 _lastInput = -Vector3.up;
    private Quaternion _lastRotation = Quaternion.Euler(0, 0, 180);
    private Vector3 _playerPos;
    private Vector2 _playerBoundSize;
    private bool _isLowHealth = false;
    private int _currentHealth;
    private int _maxHealth;
    private float _currentSpeed;
    private bool _isWalking = false;
    private bool _isShieldMode = false;
    private bool _isDead = false;
    private int _currentDmg;

    [Range(0.1f, 1.0f), Tooltip("Player will throw shuriken after a certain period of time"), Header("Attack")]
    public float attackTimer = 1.5f;

    private float _curAttTimer;

    [Header("List of Attacks")]
    public List<CombatAttack> attacks = new List<CombatAttack>();

    private string _currentAttack;
    #endregion

    #region Init
    /// <summary>
    /// This function is called when the script is loaded.
    /// </summary>
    private void Awake()
    {
        GameManager.instance.player = this;
        inventory = GetComponent<Inventory>();
        InitializePlayerHealth();
    }

    /// <summary>
    /// This function is called on the frame when a script is enabled
    /// </summary>
    private void Start()
    {
        // Animations
        _anim = GetComponent<Animator>();
        // Seeds the z and any unclamped component used by LimitPlayerToCamera.
        _playerPos = transform.position;

        // Sets components and values if needed
        GetComponent<Rigidbody2D>().fixedAngle = true;
        _playerBoundSize = GetComponent<Renderer>().bounds.size;
    }
    #endregion

    #region Main Loop
    /// <summary>
    /// Regularly update when physics engine thinks it's appropriate; used for physics calculation
    /// </summary>
    private void FixedUpdate()
    {
        // Movement is skipped while blocking, so the player stands still with the shield up.
        if (!_isDead && !GameManager.instance.uiManager.isInterfaceMode && !_isShieldMode)
        {
            Movement();
        }
    }

    /// <summary>
    /// This function is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    private void Update()
    {
        if (!GameManager.instance.IsPaused && !_isDead)
        {
            Combat();
            Sprint();

            // Reset to idle
            if (_anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerHurt"))
            {
                // normalizedTime reaching 1 means the hurt clip has played through once.
                if (_anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
                {
                    _anim.SetBool("Hurt", false);
                }
            }

            // Do not clamp position when changing levels
            if (!GameManager.instance.isChangingLevel)
            {
                // Clamping is off during level changes so the player can leave the current camera
                // bounds.
                LimitPlayerToCamera();
            }
        }
    }
    #endregion

    #region Triggers
    /// <summary>
    /// When player attack or get attacked
    /// </summary>
    /// <param name="collision">What did the player collid with</param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Deal melee damage attack
        if (collision.tag == "Enemy")
        {
            // Any enemy touching the player takes the last computed damage, whether or not an
            // attack is playing.
            collision.GetComponent<EnemyBehaviour>().DamageEnemy(_currentDmg);
        }

        // Receives damage from enemies
        if (!_isDead && (collision.name == "HitBox" || collision.tag == "Shuriken"))
        {
            // Blocking stops the whole hit: no health loss and no hurt animation.
            if (!_isShieldMode)
            {
                string message = "You recieved 1 point of damage to your health.";
                GameManager.instance.uiManager.UIConsole(message, Color.red, FontStyle.Bold);
                DecreaseLife();
                _anim.SetBool("Hurt", true);
            }
            else
            {
                GameManager.instance.uiManager.UIConsole("Attack Blocked!", Color.white, FontStyle.Bold);
                GameObject blockFeedback = Resources.Load<GameObject>("FeedbackParticles/Particle_PlayerShield");
                GameObject feedbackParticle = Instantiate(blockFeedback,
                      new Vector3(transform.position.x, transform.position.y, -1.0f), Quaternion.identity);

                GameManager.instance.audioManager.PlaySound("Block");
                feedbackParticle.GetComponent<DestroyBehaviour>().
                  SetDestroyProperties(DestroyBehaviour.DestroyTypes.PARTICLEFADE, 1.0f, 0.0f);
            }
        }
    }
    #endregion

    #region Functions
    /// <summary>
    /// Checks to see if player is performing any combat skills
    /// </summary>
    /// <returns>returns true if player is casting a skill, returns false if not</returns>
    private bool CastingSkill()
    {
        // A combo in progress on any attack blocks normal throw, poke and block input so combo
        // keys are not also taken as plain attacks.
        bool isCasting = false;

        for (int b = 0; b < attacks.Count; b++)
        {
            if (attacks[b].CurrentIndex > 0)
            {
                isCasting = true;
                break;
            }
        }

        return isCasting;
    }

    /// <summary>
    /// Checks for player combat actions and cast attacks based on the player input
    /// </summary>
    private void Combat()
    {
        if (!_isWalking && !GameManager.instance.uiManager.isInterfaceMode)
        {
            if (!CastingSkill())
            {
                #region Player Input
                // The throw timer only counts down while no combo is in progress, since this block
                // is skipped during combos.
                if (_curAttTimer <= 0.0f)
                {
                    if (Input.GetButtonDown("Throw"))
                    {
                        _anim.Play("PlayerThrow");

                        GameManager.instance.audioManager.PlaySound("RangeAttack");

                        RecalculateDamage();

                        // Throw the shuriken
                        Shoot();
                    }
                }
                else
                {
                    // At the default 1.5 s this keeps throws at least 1.5 s apart.
                    _curAttTimer -= Time.deltaTime;
                }

                if (Input.GetButtonDown("Poke"))
                {
                    _anim.Play("PlayerPoke");

                    GameManager.instance.audioManager.PlaySound("MeleeAttack");

                    // Check dmg every hit
                    RecalculateDamage();
                }

                _isShieldMode = Input.GetButton("Block");
                _anim.SetBool("Block", _isShieldMode);
                #endregion
            }

            #region Skill Checks
            // Attack 0 is Heaven Strike
            if (attacks[0].Check())
            {
                // _currentAttack must be set before RecalculateDamage, which uses it to apply the
                // skill's damage percentage.
                _currentAttack = CombatAttack.AttackSkill.HEAVENSTRIKE.ToString();

                _anim.Play("PlayerVictory");

                GameObject.FindGameObjectWithTag(
                  "MainCamera").GetComponent<CameraBehaviour>().Shake(0.15f, 0.5f);

                GameManager.instance.audioManager.PlaySound("HeavenStrikeStart");
                GameManager.instance.audioManager.PlaySound("Lightning");

                RecalculateDamage();

                // Deal damage
                attacks[0].CastSkillEffect(_currentDmg);
            }

            // Preform Ninja Wrath
            if (attacks[2].Check())
            {
                _currentAttack = CombatAttack.AttackSkill.NINJAWRATH.ToString();

                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBehaviour>().
                  Shake(0.05f, 4.5f);

                GameManager.instance.audioManager.PlaySound("RasenShuriken");

                RecalculateDamage();

                // Deal damage
                attacks[2].CastSkillEffect(_currentDmg);
            }

            // Preform Dragon Breath
            if (attacks[1].Check())
            {
                _currentAttack = CombatAttack.AttackSkill.DRAGONBREATH.ToString();

                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBehaviour>().
                  Shake(0.05f, 0.2f);

                GameManager.instance.audioManager.PlaySound("DragonBreathStart");
                GameManager.instance.audioManager.PlaySound("GetsugaTensho");

                _anim.Play("PlayerSlash");

                RecalculateDamage();

                // Deal damage
                attacks[1].CastSkillEffect(_currentDmg);
            }
            #endregion
        }

        // Check for all attacks cd
        foreach (CombatAttack attack in attacks)
        {
            if (attack.skillOnCooldown)
            {
                attack.StartCooldown();
            }
        }

        // After animation, reset to idle
        if ((_anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerVictory") ||
          _anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerSlash") ||
          _anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerPoke") ||
          _anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerThrow")) &&
          _anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
        {
            _anim.Play("PlayerIdle");
        }
    }

    /// <summary>
    /// Throws a weapon at the enemy (if any) in the radius, shoot on default if otherwise
    /// </summary>
    private void Shoot()
    {
        // Checks for enemies within range (sphere)
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        _curAttTimer = attackTimer;
        // The shuriken is spawned along transform.forward, which in this 2D view is the z axis, so
        // it appears at the player's x and y.
        GameObject bullet = Instantiate(
          Resources.Load<GameObject>("Items/Player shuriken"),
          transform.position + transform.forward * 2.0f, transform.rotation);

        // Radius check
        Collider2D[] enemyHit = Physics2D.OverlapCircleAll(transform.position, 5.0f);
        bool hitCheck = false;

        foreach (Collider2D enemy in enemyHit)
        {
            if (enemy.tag == "Enemy")
            {
                // Check for distance limit, must be less than 5.0f distance away from player to do damamge
                if (Vector3.Distance(enemy.transform.position, transform.position) < 5.0f)
                {
                    // If enemy nearby, shoot to that enemy
                    bullet.GetComponent<BulletBehaviour>().ShootToTarget(enemy.transform.position);
                    hitCheck = true;
                    break;
                }
            }
        }

        // Shoot in the last direction if no enemy is nearby
        if (!hitCheck)
        {
            // With no enemy in range the target is one unit ahead in the last facing direction.
            Vector3 shootPos = transform.position + _lastInput * 1.0f;
            bullet.GetComponent<BulletBehaviour>().ShootToTarget(shootPos);
        }

        bullet.GetComponent<BulletBehaviour>().SetDamage(_currentDmg);
    }

    /// <summary>
    /// Clamp player to the camera's limit
    /// </summary>
    private void LimitPlayerToCamera()
    {
        // The player is kept one full sprite width inside the camera's half-width on each side,
        // not half a width.
        _playerPos.x = Mathf.Clamp(
          transform.position.x, (Camera.main.transform.position.x - GameManager.instance.widthOrtho) +
          _playerBoundSize.x, (Camera.main.transform.position.x + GameManager.instance.widthOrtho) -
          _playerBoundSize.x);

        _playerPos.y = Mathf.Clamp(
          transform.position.y, (Camera.main.transform.position.y - Camera.main.orthographicSize) +
          _playerBoundSize.y, (Camera.main.transform.position.y + Camera.main.orthographicSize) -
          _playerBoundSize.y);

        transform.position = _playerPos;
    }

    /// <summary>
    /// Moves the player in the direction specified by the input
    /// </summary>
    private void Movement()
    {
        Vector3 input = new Vector3();
        input.x = Input.GetAxis("Horizontal");
        input.y = Input.GetAxis("Vertical");
        input.Normalize();

        if (input.x != 0 || input.y != 0)
        {
            _isWalking = true;
            _anim.SetBool("Walk", _isWalking);
            _anim.SetFloat("LastMoveX", input.x);
            _anim.SetFloat("LastMoveY", input.y);

            // Facing snaps to the larger axis of the input; an exact diagonal, with equal x and y,
            // leaves the previous facing unchanged.
            if (input.x + input.y >= 0)
            {
                if (input.x > input.y)
                {
                    _lastInput = Vector3.right;
                    _lastRotation = Quaternion.Euler(0, 0, -90);
                }
                else if (input.y > input.x)
                {
                    _lastInput = Vector3.up;
                    _lastRotation = Quaternion.Euler(0, 0, 0);
                }
            }
            else
            {
                if (input.x < input.y)
                {
                    _lastInput = Vector3.left;
                    _lastRotation = Quaternion.Euler(0, 0, 90);
                }
                else if (input.y < input.x)
                {
                    _lastInput = Vector3.down;
                    _lastRotation = Quaternion.Euler(0, 0, 180);
                }
            }
        }
        else
        {
            _isWalking = false;
            _anim.SetBool("Walk", _isWalking);
        }

        // Speed is scaled by Time.deltaTime, so 150 at a 0.02 s fixed step gives a velocity of 3
        // units per second.
        GetComponent<Rigidbody2D>().velocity =
          new Vector2(input.x * _currentSpeed * Time.deltaTime, input.y * _currentSpeed * Time.deltaTime);

        GetComponent<Rigidbody2D>().isKinematic = false;
    }

    /// <summary>
    /// Changes the animation and speed of the player's movement depnding on button pressed
    /// </summary>
    private void Sprint()
    {
        if (_isWalking)
        {
            // Sprint can come from a button or from an analog axis such as a trigger.
            if (Input.GetButton("Sprint") || Input.GetAxis("Sprint") != 0)
            {
                // _currentSpeed keeps its last value while standing still and starts at 0, so the
                // first movement frame may not move until Sprint runs.
                _anim.SetBool("Walk", false);
                _anim.SetBool("Sprint", true);
                _currentSpeed = sprintSpeed;
            }
            else
            {
                _anim.SetBool("Sprint", false);
                _currentSpeed = moveSpeed;
            }
        }
        else
        {
            _anim.SetBool("Sprint", false);
        }
    }

    /// <summary>
    /// Check the health bar's reference
    /// </summary>
    /// <returns>returns true if uses fixed amount of health, false if other</returns>
    private bool CheckHealthReference()
    {
        bool fixedVal = false;

        // With 2 warning hearts and 10 max, the reference is 20%, so the percentage rule is used;
        // with 8 max it is 25% and the fixed 2-heart rule applies.
        float reference = (float)_numHealthWarning / _maxHealth * 100.0f;

        if (reference > _percentageHealthWarning)
        {
            fixedVal = false;
        }
        else
        {
            fixedVal = true;
        }

        return fixedVal;
    }

    /// <summary>
    /// Check the current health, if lower then feedback with UI
    /// </summary>
    private void CheckHealth()
    {
        bool isFixedVal = CheckHealthReference();

        // _isLowHealth keeps the warning from being re-sent every hit and turns it off only when
        // health rises back above the limit.
        if (!_isLowHealth)
        {
            // Check low health
            if (isFixedVal)
            {
                float hCheck = ((float)_currentHealth / _maxHealth) * 100.0f;
                if (hCheck <= _percentageHealthWarning)
                {
                    GameManager.instance.uiManager.ShowLowHealthFeedback(true);
                    _isLowHealth = true;
                }
            }
            else
            {
                if (_currentHealth <= _numHealthWarning)
                {
                    GameManager.instance.uiManager.ShowLowHealthFeedback(true);
                    _isLowHealth = true;
                }
            }
        }
        else
        {
            if (isFixedVal)
            {
                // Check back above the low health limit
                float hCheck = ((float)_currentHealth / _maxHealth) * 100.0f;

                if (hCheck > _percentageHealthWarning)
                {
                    GameManager.instance.uiManager.ShowLowHealthFeedback(false);
                    _isLowHealth = false;
                }
            }
            else
            {
                if (_currentHealth > _numHealthWarning)
                {
                    GameManager.instance.uiManager.ShowLowHealthFeedback(false);
                    _isLowHealth = false;
                }
            }
        }
    }

    /// <summary>
    /// Call this function when player is being damaged by one point to update UI
    /// </summary>
    private void DecreaseLife()
    {
        _currentHealth -= 1;
        GameManager.instance.audioManager.PlaySound("PlayerHit");

        // Decrease UI
        GameManager.instance.uiManager.RemoveHeart();

        CameraBehaviour cameraEffect = GameObject.
          FindGameObjectWithTag("MainCamera").GetComponent<CameraBehaviour>();

        GameObject hitFeedback = null;

        // At death health is clamped to 0, and the level reloads after 2 s.
        if (_currentHealth <= 0)
        {
            _isDead = true;
            _anim.SetBool("Dead", true);
            GameManager.instance.audioManager.BeginFade = true;
            GetComponent<Rigidbody2D>().isKinematic = true;
            _currentHealth = 0;
            GameManager.instance.uiManager.UIConsole("You died.. The light slowly fades from your eyes",
              Color.red, FontStyle.Bold);
            cameraEffect.Shake(0.05f, 0.2f);
            hitFeedback = Resources.Load<GameObject>("FeedbackParticles/Particle_PlayerDeath");
            StartCoroutine(GameManager.instance.TemporarySlowTime(0.2f, 1.0f, 0.2f, true));
            StartCoroutine(GameManager.instance.ReloadLevel(2.0f));
        }
        else
        {
            // The low-health check runs only on survivable hits; death takes over the feedback.
            CheckHealth();
            cameraEffect.Shake(0.03f, 0.2f);
            hitFeedback = Resources.Load<GameObject>("FeedbackParticles/Particle_PlayerHit");
            StartCoroutine(GameManager.instance.TemporarySlowTime(0.5f, 0.2f, 1.0f, false));
        }

        GameObject feedbackParticle = Instantiate(hitFeedback,
          new Vector3(transform.position.x, transform.position.y, -1.0f), Quaternion.identity);

        feedbackParticle.GetComponent<DestroyBehaviour>().
          SetDestroyProperties(DestroyBehaviour.DestroyTypes.PARTICLEFADE, 1.0f, 0.0f);
    }

    /// <summary>
    /// Call this function to restore player's health
    /// </summary>
    /// <param name="lifeIncrease">How much life to increase</param>
    public void RestoreLife(int lifeIncrease)
    {
        for (int i = 0; i < lifeIncrease; i++)
        {
            // Healing past max is dropped heart by heart, so restoring 3 at 9/10 adds only one
            // heart.
            if (_currentHealth < _maxHealth)
            {
                _currentHealth += 1;

                // Increase UI
                GameManager.instance.uiManager.AddHeart();
                CheckHealth();
            }
        }
    }

    /// <summary>
    /// Call this funciton to increase total life of player
    /// </summary>
    /// <param name="numOfHearts">The number of hearts to increase maximun limit by</param>
    public void AddMaxHealth(int numOfHearts)
    {
        for (int i = 0; i < numOfHearts; i++)
        {
            // Max health is capped at totalMaxHearts; each added max heart also fills, so current
            // health rises too.
            if (_maxHealth < GameManager.instance.totalMaxHearts)
            {
                _maxHealth += 1;
                _currentHealth += 1;
                GameManager.instance.uiManager.AddHeart();
                GameManager.instance.uiManager.AddEmptyHeart();
            }
        }
    }

    /// <summary>
    /// Call this function to reset the player stats - if needed
    /// </summary>
    public void ResetPlayer()
    {
        _anim.SetBool("Dead", false);
        _isDead = false;
        GetComponent<Rigidbody2D>().isKinematic = false;
        // The heart UI is not rebuilt here, so it must be handled elsewhere after a reset.
        _currentHealth = GameManager.instance.initMaxHearts;
        _maxHealth = GameManager.instance.initMaxHearts;
    }

    /// <summary>
    /// Add an item to the inventory
    /// </summary>
    /// <param name="itemID">The ID of the item</param>
    public void PickItem(int itemID)
    {
        inventory.AddItem(itemID, 1);
    }

    /// <summary>
    /// Calculates the current damage depending on the remaining attack boosts
    /// </summary>
    private void RecalculateDamage()
    {
        // Base damage comes from the weapon's melee range; for a skill it is then scaled by the
        // skill's percentage.
        _currentDmg = Random.Range(
          GameManager.instance.weaponManager.GetMeleeDamage("min"),
          GameManager.instance.weaponManager.GetMeleeDamage("max"));

        for (int i = 0; i < attacks.Count; i++)
        {
            if (attacks[i].attack.ToString() == _currentAttack)
            {
                // minDamage and maxDamage are percentages of the base: 200% of a base of 4 gives
                // 8; the int Random.Range excludes maxDamage, and the cast truncates.
                float percent = (0.01f * Random.Range(attacks[i].minDamage, attacks[i].maxDamage));
                _currentDmg = (int)(percent * _currentDmg);
                // Skill damage also resets every combo and clears _currentAttack, so the next
                // normal attack uses only base damage.
                ResetAllCombo();
                _currentAttack = null;
                break;
            }
        }
    }

    /// <summary>
    /// Reset all the combination of keys
    /// </summary>
    private void ResetAllCombo()
    {
        foreach (CombatAttack attack in attacks)
        {
            attack.ResetCombo();
        }
    }

    /// <summary>
    /// Set the current health of the player
    /// </summary>
    private void InitializePlayerHealth()
    {
        _currentHealth = GameManager.instance.initMaxHearts;
        _maxHealth = GameManager.instance.initMaxHearts;

        // Initialize hearts
        for (int j = 0; j < _maxHealth; j++)
        {
            GameManager.instance.uiManager.AddHeart();
            GameManager.instance.uiManager.AddEmptyHeart();
        }
    }

    /// <summary>
    /// Load up the lives - if saved
    /// </summary>
    /// <param name="current">Current health of player</param>
    /// <param name="max">Maximum health of player</param>
    public void LoadLives(int current, int max)
    {
        // Loading assumes health is still at the initial value; extra saved max hearts are added
        // first, and each one also raises current health.
        if (max > GameManager.instance.initMaxHearts)
        {
            // More maxhealth
            int final = max - GameManager.instance.initMaxHearts;
            AddMaxHealth(final);
        }

        if (current < max)
        {
            // Remove health down to the saved current health
            for (int i = 0; i < (max - current); i++)
            {
                _currentHealth -= 1;
                GameManager.instance.uiManager.RemoveHeart();
                CheckHealth();
            }
        }
    }
    #endregion

    #region Properties
    /// <summary>
    /// Check if player died
    /// </summary>
    public bool Dead
    {
        get { return _isDead; }
    }

    /// <summary>
    /// The current health of the player
    /// </summary>
    public int CurrentHealth
    {
        get { return _currentHealth; }
    }

    /// <summary>
    /// The maximum health the player can have
    /// </summary>
    public int MaxHealth
    {
        get { return _maxHealth; }
    }

    /// <summary>
    /// The last direction of the player
    /// </summary>
    public Vector3 LastDirection
    {
        get { return _lastInput; }
    }

    /// <summary>
    /// Last rotation direction of player
    /// </summary>
    public Quaternion LastRotation
    {
        get { return _lastRotation; }
    }
    #endregion
}
