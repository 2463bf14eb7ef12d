using UnityEngine;

public class BulletSlashSkill : BulletBehaviour {
    /// <summary>
    /// Speed at which bullet will expand in x direction
    /// </summary>
    [Tooltip("Speed at which bullet will expand in x direction")]
    public float expandSpeed = 3.0f;

    // Update is called once per frame
    void Update () {
        // Expands first, then runs down the inherited lifetime timer.
        Expand();
        ReduceLifetime();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        switch (target)
        {
            case Target.PLAYER:

                // Slash bullets aimed at the player do nothing on contact.
                break;

            case Target.ENEMY:
                if (collision.tag == "Enemy" && !isSpecial)
                {
                    // Show visual feedback
                    ShowDamageEffect(collision.gameObject.transform.position);

                    // Damage enemies
                    collision.gameObject.GetComponent<EnemyBehaviour>().DamageEnemy(damage);
                    if (!isPiercing)
                    {
                        // Destory bullet
                        Destroy(gameObject);
                    }
                }
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Widens only along x, giving a slash that stretches over its lifetime.
    /// </summary>
    void Expand()
    {
        // Get current x scale
        float newScale = transform.localScale.x;

        // Add more value to x scale
        newScale += expandSpeed * Time.deltaTime;

        // Apply changes
        transform.localScale = new Vector3(newScale, transform.localScale.y, transform.localScale.z);
    }

    void ShowDamageEffect(Vector3 damagePosition)
    {
        // Z of -1 places the hit effect in front of the sprites.
        Vector3 newPosition = new Vector3(damagePosition.x, damagePosition.y, -1.0f);

        // Instantiate hit effect
        GameObject hitFeedback = Instantiate(Resources.Load<GameObject>("FeedbackParticles/Particle_Slash_EnemyHit"), newPosition, Quaternion.identity);
        // The hit effect removes itself after half a second.
        hitFeedback.AddComponent<DestroyBehaviour>().SetDestroyProperties(DestroyBehaviour.DestroyTypes.PARTICLEFADE, 0.5f, 0.0f);

    }
}
