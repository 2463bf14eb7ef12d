using UnityEngine;

/* Enemy AI is using Hierarchical State Machine, Unity's Blog - From Reaper of Soul */

/* Enemy will follow the player after a certain time */
/* Ranged Attack only, throws a shuriken */

[RequireComponent(typeof(Rigidbody2D))]
public class EnemyRange : EnemyBehaviour {
	/// <summary>
	/// Stands still until the player is in range, then throws shurikens. It chases only after the
	/// player leaves attackDist.
	/// </summary>
	void Start () {
		// Assign animator
		_anim = GetComponent<Animator>();

		// Ensure no rotation of Player in any angle
		GetComponent<Rigidbody2D>().fixedAngle = true;

		// Set enemy's current health as it's set max health
		_currentHealth = maxHealth;
	}

	void Update () {
		// Handles enemy's behaviour post-mortum
		if (!_isDead) {
			// Handles enemy's behaviour when player is alive
			if(!GameManager.instance.player.Dead) {
				ChangeState();
			}
			// Handles enemy's behaviour when player is dead
			else {
				// Play idle animation until respawned or bar user select returns to main menu
				ReturnToIdle ();
			}

			// Animation
			_anim.SetBool("Walk", _isWalking);
		}

		// Animation
		_anim.SetBool ("Dead", _isDead);

		PlayDeathState ();

	/* If hit, return to normal state (eg. idle or chaseState */
	if (_anim.GetCurrentAnimatorStateInfo (0).IsName ("EnemyHurt")) {
			if (_anim.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1) {
				_anim.SetBool ("Hurt", false);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D collision) {
		/* Triggers the hurt animation when player's hitbox or their bullets touches the collider */
		if (collision.name == "HitBox" || collision.tag == "PlayerBullet") {
			_anim.SetBool ("Hurt", true);
		}
	}

	void ChangeState() {
		// PATROL has no case, so a ranged enemy spawned in PATROL stays in it and does nothing.
		switch(eneState) {
		// Idle, do nothing
		case EnemyState.IDLE:
			// Unlike the melee enemy, idle wakes on attackDist, not chaseDist.
			GetComponent<Rigidbody2D>().velocity = Vector2.zero;
			GetComponent<Rigidbody2D>().isKinematic = true;
			// If player is within the attack range or being hit -> attack
			if(Vector2.Distance(transform.position, GameManager.instance.player.transform.position) < attackDist
				|| _isHit) {
				eneState = EnemyState.ATTACK;
				_isWalking = false;
			}
			break;
		// Chase State, walk toward the player's direction
		case EnemyState.CHASE:
			ChasePlayer ();
			_anim.SetBool ("Throw", false);
			// When the player is both under attackDist and beyond chaseDist, the later idle switch
			// wins.
			if (Vector2.Distance (transform.position, GameManager.instance.player.transform.position) < attackDist) {
				eneState = EnemyState.ATTACK;
				_isWalking = false;
			}
			if (Vector2.Distance (transform.position, GameManager.instance.player.transform.position) > chaseDist) {
				eneState = EnemyState.IDLE;
				_isWalking = false;
			}
			break;
		// Attack player state, attack player if within specific range
		case EnemyState.ATTACK:
			AttackPlayer ();
			/* Chase the player if they leave the attack range */
			if (Vector2.Distance (transform.position, GameManager.instance.player.transform.position) > attackDist) {
				eneState = EnemyState.CHASE;
				_isWalking = true;
			}
			break;
		default:
			break;
		}
	}

	/* Ranged Attack */
	void AttackPlayer() {
		/* Forces enemy to stay still */
		GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		GetComponent<Rigidbody2D> ().isKinematic = true;

		// Attack only if the timer has been reached and not interrupted
		if (!_isInterrupted) {
			// _curAttTimer starts at 0, so the first throw happens on the first attack frame.
			if (_curAttTimer <= 0) {
				Shoot ();
				LookAtPlayer ();
			} else {
				_curAttTimer -= Time.deltaTime;
			}
		/* Revert back to default normal state */
		} else {
			_curAttTimer = attackTimer;
			// An interruption costs the full attackTimer before the next throw.
			_isInterrupted = false;
		}
		/* Post-Attack behaviour by changing the state */
		if (_anim.GetCurrentAnimatorStateInfo (0).IsName ("EnemyShuriken")) {
			if (_anim.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1) {
				
				_anim.SetBool ("Throw", false);
				// Shoot already reloaded the timer. Reloading it here counts the gap from the end
				// of the throw clip.
				_curAttTimer = attackTimer;
			}
		}
	}

	/* Throw a shuriken at player */
	void Shoot() {
		/* Forces enemy to stay still */
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<Rigidbody2D>().isKinematic = true;

		/* Instantiate the projectile */
		GameObject bullet = Instantiate (Resources.Load<GameObject>("Items/Enemy shuriken"), transform.position + transform.forward * 2f, transform.rotation);

		/* Logic for Fire Projectile */
		if (bullet) {
			// The prefab needs a BulletBehaviour. transform.forward is the local z axis, so an
			// unrotated shuriken spawns 2 units along z at the enemy's x and y.
			bullet.GetComponent<BulletBehaviour>().ShootToTarget(GameManager.instance.player.transform.position);
		}

		/* Animation */
		_anim.SetBool ("Throw", true);
		_curAttTimer = attackTimer;
	}
}
