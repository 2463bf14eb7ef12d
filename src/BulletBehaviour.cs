using UnityEngine;

public class BulletBehaviour : MonoBehaviour {
    /// <summary>
    /// The speed of the projectile
    /// </summary>
    [Range(5.0f,30.0f)]
    [Tooltip("How fast the bullet travels.")]
    public float bulletSpeed;

    /// <summary>
    /// A target that the bullet will destoy itself when collided with the target
    /// </summary>
    public enum Target
    {
        PLAYER,
        ENEMY
    };

    [Header("Special Bullet Settings")]
    /// <summary>
    /// Determines whether this bullet is special
    /// </summary>
    public bool isSpecial;
    /// <summary>
    /// Determines whether the bullet can go through enemies.
    /// </summary>
    [Tooltip("Determines whether the bullet can go through enemies.")]
    public bool isPiercing;

    /// <summary>
    /// The amount of damage that the bullet can deal
    /// </summary>
    protected int damage;

    /// <summary>
    /// This bullet will destroy when collided with specific target.
    /// </summary>
    [Tooltip("This bullet will destroy when collided with specific target.")]
    public Target target;

    /// <summary>
    /// How long the bullet will last.
    /// </summary>
    [Tooltip("How long the bullet will last.")]
    public float bulletLife = 0.5f;

    /// <summary>
    /// How fast the bullet spins.
    /// </summary>
    [Tooltip("How fast the bullet spins.")]
    public float spinMultiplier = 2.0f;

    /// <summary>
    /// How big the shuriken will grow
    /// </summary>
    [Tooltip("How big the shuriken will grow")]
    [Header("Shuriken Skill")]
    public Vector3 maxBulletSize = new Vector3(7,7,7);

    /// <summary>
    /// Range of Area of Effect for Special Bullet
    /// </summary>
    [Tooltip("Range of Area of Effect for Special Bullet")]
    public float specialRange = 3.5f;

    /// <summary>
    /// The delay between each Damage tick
    /// </summary>
    [Tooltip("The delay between each Damage tick")]
    public float specialDelayTime = 0.5f;

    float _dotTimer;

    Vector3 _direction;

    void OnTriggerEnter2D(Collider2D collision)
    {
        switch (target)
        {
            case Target.PLAYER:
                // Piercing bullets aimed at the player pass through without being destroyed, and
                // this case deals no damage itself.
                if(collision.tag == "Player" && !isPiercing)
                {
                    Destroy(gameObject);
                }
                break;

            case Target.ENEMY:
                // Special bullets skip contact damage; they hurt enemies only through the timed
                // area check in Update.
                if(collision.tag == "Enemy" && !isSpecial)
                {
                    collision.gameObject.GetComponent<EnemyBehaviour>().DamageEnemy(damage);
                    if(!isPiercing)
                    {
                        Destroy(gameObject);
                    }
                }
            break;

            default:
            break;
        }
    }

	// Update is called once per frame
	void Update () {

        /// Increase spin value
        if(!GameManager.instance.IsPaused)
        {
            // Spin is per frame rather than scaled by deltaTime, so the spin rate follows frame
            // rate.
            transform.Rotate(0, 0, -bulletSpeed * spinMultiplier);
        }

        if(isSpecial)
        {
            // Eases the scale toward maxBulletSize, covering roughly 5 times deltaTime of the
            // remaining gap each frame.
            transform.localScale = Vector3.Lerp(transform.localScale, maxBulletSize, 5 * Time.deltaTime);

            // Decrease DOT Timer
            _dotTimer -= Time.deltaTime;

            // If timer has reach the limit, damage enemy
            if(_dotTimer <= 0.0f)
            {
                GameManager.instance.audioManager.PlaySound("SpecialShurikenRumble");

                // _dotTimer starts at zero, so the first area tick fires on the first frame.
                DamageEnemies(specialRange);
                
                _dotTimer = specialDelayTime;
            }
        }
        else
        {
            // Special bullets never run down their lifetime here, so something else must remove
            // them.
            ReduceLifetime();

        }
    }

    void DamageEnemies(float range)
    {
        Collider2D[] collisions = Physics2D.OverlapCircleAll(transform.position, range);

        for (int i = 0; i < collisions.Length; i++)
        {
            // Every enemy in range takes the full damage once per tick, regardless of distance.
            if(collisions[i].gameObject.GetComponent<EnemyBehaviour>())
                collisions[i].gameObject.GetComponent<EnemyBehaviour>().DamageEnemy(damage);
        }
    }

    public void ShootToTarget(Vector3 targetPos)
    {
        // The offset is not normalized; SetDirection caps the resulting speed.
        _direction = targetPos - transform.position;
        SetDirection(_direction);
    }

    /// <summary>
    /// Reduce lifetime using a timer
    /// </summary>
    public void ReduceLifetime()
    {
        if (bulletLife > 0.0f)
        {
            bulletLife -= Time.deltaTime;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Set the direction of the bullet by passing in the current direction of the player
    /// </summary>
    /// <param name="dir"></param>
    public void SetDirection(Vector2 dir)
    {
        GetComponent<Rigidbody2D>().velocity = dir * bulletSpeed;
        // Scaling an unnormalized offset can exceed bulletSpeed; clamping keeps far targets from
        // flying faster, while near targets still move slower.
        GetComponent<Rigidbody2D>().velocity = Vector2.ClampMagnitude(GetComponent<Rigidbody2D>().velocity, bulletSpeed);
    }

    /// <summary>
    /// Assign the current amount of damage that the bullet will have
    /// </summary>
    /// <param name="currentDamage"></param>
    public void SetDamage(int currentDamage)
    {
        damage = currentDamage;
    }

}
