using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The first hit activates the pillar. Its death removes every linked spawner.
/// </summary>
public class EnemyPillar : EnemyBehaviour {
	private bool _isActivated; // Activated by hitting it

	[Header("Affected Spawners")]
	public List<EnemySpawner> enemySpawners = new List<EnemySpawner> ();

	[Header("Pillar Projectile")]
	public GameObject pillarSpawnerProjectile;

	void Start () {
		_currentHealth = maxHealth;
	}

	void Update () {
		/* Spawn explosion behind enemy's back if and only if enemy hit the pillar */
		if (_isActivated) {
			// Launches toward any linked spawner whose countdown is at or below zero. That
			// countdown only runs while the spawner's enemy is gone and respawning is on.
			foreach (EnemySpawner e in enemySpawners) {
				if (e.GetCurrentTimer <= 0) {
					CreatePillarSpawners (e.transform.position);
				}
			}
		}
	}

	/* Delay in separated intervals in seconds */
	IEnumerator PlayActivationSound(float delay) {
		// Repeats every delay seconds until the object is destroyed, which stops its coroutines.
		while (_isActivated) {
			yield return new WaitForSeconds (delay);
			GameManager.instance.audioManager.PlaySound ("PillarActivationLoop");
		}

	}

	// Pillar Behaviour as an extension of EnemyBehaviour
	public override void DamageEnemy(int damage) {
		base.DamageEnemy (damage);

		// Destroy the pillar and the connecting enemy spawners as well
		if (_isDead) {
			foreach (EnemySpawner e in enemySpawners) {
				// Spawned enemies are children of their spawner, so they are destroyed with it.
				Destroy (e.gameObject);
			}
			// Destroy is deferred to the end of the frame, so a killing first hit still runs the
			// activation below.
			Destroy (this.gameObject);
		}

		// Activates the projectile spawner on it's enemy spawner's back
		if(!_isActivated) {
			_isActivated = true;
			GameManager.instance.audioManager.PlaySound ("EnemyPillarHitStart");
			GameManager.instance.audioManager.PlaySound ("PillarActivationLoop");

			// The loop sound plays once at once, then every 4 s.
			StartCoroutine (PlayActivationSound(4f));

			foreach (EnemySpawner e in enemySpawners) {
				CreatePillarSpawners (e.transform.position);
			}	
		}
	}

	void CreatePillarSpawners(Vector3 endPoint) {
		GameObject pillarProjectile = Instantiate(pillarSpawnerProjectile, transform.position, Quaternion.identity);

		if (pillarProjectile.GetComponent<BulletPillarSpawner> ()) {
			pillarProjectile.GetComponent<BulletPillarSpawner> ().SetTargetLocation (endPoint);
			GameManager.instance.audioManager.PlaySound ("PillarSpawn");
		}
	}

	protected override void PlayDeathSound() {
		GameManager.instance.audioManager.PlaySound ("PillarBreak");
	}

	protected override void PlayHitSound() {
		GameManager.instance.audioManager.PlaySound ("EnemyPillarHit");
	}
}
