using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the health, loot and death handling shared by enemies. Methods that touch _anim need a
/// subclass to assign it first.
/// </summary>
public class EnemyBehaviour : MonoBehaviour {
	//protected
	protected bool _isHit;
	protected EnemyState eneState;

	protected bool _isWalking; // For animation purposes
	protected bool _isDead;
	protected Animator _anim;

	[Header("Identification Number of Enemy")]
	public int referenceID;

	[Header("Name of Enemy")]
	public string enemyName;

	/* Health system */
	[Header("Health System")]
	public float maxHealth = 100f;
	protected float _currentHealth;

	[Header("Named Monster")]
	public bool isBoss = false;

	/* Drop system*/
	[Header("Loot System")]
	public List<Loot>loot = new List<Loot>();

	[Tooltip("If true, the enemy's attack will not be interrupted")]
	[Header("Status Immunity")]
	public bool isImmuneToInterrupt;

	public enum EnemyState {
		IDLE,
		PATROL,
		CHASE,
		ATTACK
	}

	public enum EnemyTypes {
		MELEE,
		RANGED
	}

	// Chase player if in range.
	[Tooltip("Enemy will chase the player within this distance")]
	[Header("Change State")]
	public float chaseDist = 4f;

	[Tooltip ("Enemy will attack the player within this distance")]
	public float attackDist;

	// Attack when the timer has been reached.
	protected float _curAttTimer;

	[Tooltip("Enemy will attack after a certain period of time")]
	[Header ("Attack")]
	public float attackTimer = 1.5f;

	// Move towards the Player
	[Header("Movement")]
	public float speed = 100f;

	protected bool _isInterrupted;

	protected void ReturnToIdle() {
		_anim.SetBool ("Throw", false);
		_anim.SetBool ("Attack", false);
	}

	protected void ChasePlayer() {
		// Velocity is scaled by frame time. Speed 100 at 1/60 s per frame gives about 1.67 units
		// per second.
		GetComponent<Rigidbody2D>().velocity = new Vector2(GetDirection().x * speed * Time.deltaTime, GetDirection ().y * speed * Time.deltaTime);
		GetComponent<Rigidbody2D> ().isKinematic = false;

		LookAtPlayer ();
	}

	protected void LookAtPlayer() {
		_anim.SetFloat ("SpeedX", GetDirection().x);
		_anim.SetFloat ("SpeedY", GetDirection().y);
	}

	/// <summary>
	/// Returns a unit vector from the enemy to the player. It is zero when both share a position.
	/// </summary>
	Vector2 GetDirection() {
		Vector2 direction = GameManager.instance.player.transform.position - transform.position;
		direction.Normalize ();
		return direction;
	}

	/* Spawn loot(s) consecutively after a certain period of time */
	protected void DropLoot() {
		/* Range of possible placement for loots*/
		float spawnRadius = 0.5f;

		// Each entry is rolled on its own, so any number of drops, including none, can appear.
		for(int i = 0; i < loot.Count; i++) {
			/* If the randomized value is less than the spawn rate, spawn the object */

			if (Random.value * 100f < loot [i].spawnChance) {
				// Drops land in a 1 by 1 square centred on the enemy.
				float posX = Random.Range(transform.position.x - spawnRadius, transform.position.x + spawnRadius);
				/* Note: should be using .z if we were in a 3D-environment */
				float posY = Random.Range(transform.position.y - spawnRadius, transform.position.y + spawnRadius);
				GameObject dropInstance = Instantiate (loot[i].itemDrop, new Vector2 (posX, posY), Quaternion.identity);

				// Every itemDrop prefab needs an Item component.
				dropInstance.GetComponent<Item> ().SetDropAsLoot ();

			}
		}
	}

	/* Play the death animation, followed by objects destroy sequence */
	protected void PlayDeathState() {
		if (_isDead) {
			if(_anim.GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath")) {
				// The fade starts only after the death clip completes. Alpha falls 1 per second,
				// so it lasts 1 s before the destroy.
				if(_anim.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1) {
					_alpha = Mathf.Max (0, _alpha - Time.deltaTime);
					
					transform.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, _alpha);
					
					// When the timer has reached zero...
					// Destroy this...
					if(_alpha <= 0) {
						Destroy (this.gameObject);
					}
				}
			}
		}
	}

	float _alpha = 1f; // Important for animation sprite-fade

	/* Damage taken from outside sources */
	public virtual void DamageEnemy(int damage) {
		_currentHealth -= damage;

		PlayHitSound ();

		/* Tries to determine if player has hit the EnemyMelee/EnemyRange */
		if (eneState == EnemyState.IDLE || eneState == EnemyState.PATROL) {
			// Only a hit while idle or patrolling sets _isHit. The states use it to start chasing
			// or attacking.
			_isHit = true;
		}

		// Update the health of the boss
		if (isBoss) {
			GameManager.instance.uiManager.UpdateBossHealth (GetRemainingHealth);
		}

		// Play death animation if dead and destroy this game object
		if (_currentHealth <= 0) {
			// This block runs on the hit that takes health to zero or below. The collider is
			// disabled so collider hits stop.
			_isDead = true;
			
			// Disable the collider when dead so it cannot be hit anymore
			GetComponent<BoxCollider2D> ().enabled = false;

			PlayDeathSound ();

			// Clamped so GetRemainingHealth reads 0 from here on.
			_currentHealth = 0;

			DropLoot ();

			if (GetComponent<Rigidbody2D> ()) {
				GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
			}

			/* Handles the requirement conditions for kill quest objectives. */
			GameManager.instance.questManager.CheckForRequirement (Quest.RequirementTypes.KILL, referenceID, 1, false);

			SpawnDeathParticle ();
		}

		if (!isImmuneToInterrupt) {
			_isInterrupted = true;
		}

		GameObject particle = SpawnParticleFeedback (Resources.Load<GameObject> ("FeedbackParticles/Particle_EnemyHit"));

		// The hit particle waits 1 s, then fades over about 1 s. Its prefab needs
		// DestroyBehaviour.
		particle.GetComponent<DestroyBehaviour> ().SetDestroyProperties (DestroyBehaviour.DestroyTypes.PARTICLEFADE, 1f, 1f);

		string damageText = "You dealt: " + damage + " of damage to the Enemy!";
		GameManager.instance.uiManager.UIConsole (damageText, Color.yellow, FontStyle.Italic);
	}

	/// <summary>
	/// Spawns at the enemy's x and y, with z fixed at -1 whatever the enemy's z.
	/// </summary>
	private GameObject SpawnParticleFeedback(GameObject particle) {

		/* Difference between SpawnDeathParticle and adding the effects to the Destroy Sequence is timing */


		Vector3 enemyPosition = new Vector3 (transform.position.x, transform.position.y, -1f);

		/* Instantiate the particle right after the hit is taken */
		return Instantiate (particle, enemyPosition, Quaternion.identity);
	}

	protected virtual void SpawnDeathParticle() {
		GameObject particle = SpawnParticleFeedback (Resources.Load<GameObject> ("FeedbackParticles/Particle_EnemyDeath"));

		// The death particle waits 5 s before its 1 s fade.
		particle.GetComponent<DestroyBehaviour> ().SetDestroyProperties (DestroyBehaviour.DestroyTypes.PARTICLEFADE, 1f, 5f);
	}

	protected virtual void PlayDeathSound() {
		GameManager.instance.audioManager.PlaySound ("EnemyDeath");
	}

	protected virtual void PlayHitSound() {
		GameManager.instance.audioManager.PlaySound ("EnemyHit");
	}

	/// <summary>
	/// Write-only. Spawners set the starting state through it.
	/// </summary>
	public EnemyState EneState{
		set{ eneState = value; }
	}

	public float GetRemainingHealth{
		// Fraction of max health. For example, 25 of 100 gives 0.25.
		get{ return _currentHealth/maxHealth; }
	}
}
