using UnityEngine;

/// <summary>
/// Breakable prop that plays its break animation and is destroyed
/// </summary>
public class PropBehaviour : EnemyBehaviour
{
    #region Init
    /// <summary>
    /// This function is called on the frame when a script is enabled
    /// </summary>
    private void Start ()
    {
        // Sets its own animator and health because this Start replaces the base setup.
        _anim = GetComponent<Animator>();
        _currentHealth = maxHealth;
    }
    #endregion

    #region Main Loop
    /// <summary>
    /// This function is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    private void Update ()
    {
        if (_isDead)
        {
            _anim.SetBool("Dead", _isDead);

            // The prop is destroyed only after a break clip for the brown or red vessel finishes;
            // any other break state leaves it in the scene.
            if (_anim.GetCurrentAnimatorStateInfo(0).IsName("VesselBrownBreak") && 
              _anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f ||
              _anim.GetCurrentAnimatorStateInfo(0).IsName("VesselRedBreak") && 
              _anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
            {
                Destroy(gameObject);
            }
        }
    }
    #endregion

    #region Functions
    /// <summary>
    /// Play the prop breaking sound
    /// </summary>
    protected override void PlayDeathSound()
    {
        GameManager.instance.audioManager.PlaySound("VesselBreak");
    }

    /// <summary>
    /// Play the enemy's hit sound
    /// </summary>
    protected override void PlayHitSound()
    {
        // Kept as an explicit override that uses the base enemy hit sound unchanged.
        base.PlayHitSound();
    }

    /// <summary>
    /// Props spawn no death particle
    /// </summary>
    protected override void SpawnDeathParticle()
    {
    }
    #endregion
}
