/*
 * A bullet variant that flies toward an enemy spawner's position and, on reaching it, starts that
 * spawner, plays a particle effect, a camera shake and a sound at the target, and destroys itself.
 * SetTargetLocation has to be called first to set both the velocity and the end point.
 */
using UnityEngine;

public class BulletPillarSpawner : BulletBehaviour {

    /// <summary>
    /// The particle to show when it destroys itself
    /// </summary>
    [Tooltip("THe particle to show when it destroys itself")]
    public GameObject deathParticle;

    Vector2 _endTarget;

    void OnTriggerEnter2D(Collider2D col)
    {
        // The position check is exact, so any spawner the bullet passes that is not at the stored
        // target is ignored.
        if(col.gameObject.GetComponent<EnemySpawner>() && (Vector2)col.gameObject.transform.position == _endTarget)
        {
            col.gameObject.GetComponent<EnemySpawner>().StartSpawn();
            CreateSpawnEffect();
            Destroy(gameObject);
        }
    }
    
	// Update is called once per frame
	void Update () {
	
	}

    public void SetTargetLocation(Vector3 target)
    {
        ShootToTarget(target);
        _endTarget = target;
    }

    void CreateSpawnEffect()
    {
        // Instantiate prefab
        GameObject newParticle = Instantiate(deathParticle, _endTarget, Quaternion.identity);

        // Add components
        newParticle.AddComponent<DestroyBehaviour>();
        newParticle.GetComponent<DestroyBehaviour>().SetDestroyProperties(DestroyBehaviour.DestroyTypes.PARTICLEFADE, 3.0f, 0.0f);

        // Shake Camera
        Camera.main.GetComponent<CameraBehaviour>().Shake(0.03f, 0.1f);

        // Play audio
        GameManager.instance.audioManager.PlaySound("PillarSpawnHit");
    }
}
