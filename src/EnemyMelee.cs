using UnityEngine;

/* Enemy AI is using Hierarchical State Machine, Unity's Blog - From Reaper of Soul */

/* Enemy will follow the player after a certain time */
/* Melee Attack only, then throw a Spinning Sword*/

[RequireComponent(typeof(Rigidbody2D))]
public class EnemyMelee : EnemyBehaviour {
	// Idle, move randomly on the map
	[Tooltip("The minimum time the enemy takes to walk before it changes its direction")]
	public float minMove = 0.1f; // Minimum length of movement
	[Tooltip("The maximum time the enemy takes to walk before it changes its direction")]
	public float maxMove = 2f; // Maximum length of movement
	float _currentTimer; // Current movement timer
	float _moveTimer; // Current random timer

	[Header("Idle")]
	[Tooltip("The minimum time the enemy takes to idle before it moves")]
	public float minIdle = 1f; // Minimum length of idle
	[Tooltip("The maximum time the enemy takes to idle before it moves")]
	public float maxIdle = 3f; // Maximum length of idle
	float _idleDuration; // Change direction after this length of time (random between min & max)
	float _curIdleTimer; // The actual timer to compare for changing states

	Vector2 _direction = new Vector2 ();

	bool _collidingPlayer;

	void Start () {
		// Assign animator
		_anim = GetComponent<Animator>();

		// Ensure no rotation of Player in any angle
		GetComponent<Rigidbody2D>().fixedAngle = true;

		// Set enemy's current health as it's set max health
		_currentHealth = maxHealth;

		// Initialize the time to idle state - minimum and maximum
		_idleDuration = Random.Range (minIdle, maxIdle);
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
				// Player death forces IDLE. ChangeState resumes once the player is alive again.
				eneState = EnemyState.IDLE;

				// Disable Walk Animation
				_isWalking = false;

				// Play idle animation until respawned or bar user select returns to main menu
				ReturnToIdle ();
			}

			// Animation
			_anim.SetBool("Walk", _isWalking);
		}

		// Animation
		_anim.SetBool ("Dead", _isDead);

		// Runs even after death so the death fade keeps advancing.
		PlayDeathState ();

		if (_anim.GetCurrentAnimatorStateInfo (0).IsName ("EnemyHurt")) {
			if (_anim.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1) {
				// Hurt is raised by OnTriggerEnter2D and cleared here once the hurt clip has
				// played through.
				_anim.SetBool ("Hurt", false);
			}
		}
	}

	void OnCollisionEnter2D(Collision2D collision) {
		/* Changes direction vector opposite to the collider */
		if (collision.gameObject.tag == "Boundaries" || collision.gameObject.tag == "Enemy") {
			// Reversal only matters while patrolling, since only Movement reads _direction.
			_direction = new Vector2 (- _direction.x, - _direction.y);
			SetDirection(_direction);
		}
	}

	void OnTriggerEnter2D(Collider2D collision) {
		/* Triggers the hurt animation when player's hitbox or their bullets touches the collider */
		if (collision.name == "HitBox" || collision.tag == "PlayerBullet") {
			_anim.SetBool ("Hurt", true);
		}
	}

void ChangeState() {
	switch(eneState) {
	// Idle state, generate random direction to start patrolling
	case EnemyState.IDLE:
		// Idle runs before the distance check, so a switch to chase overrides a PATROL switch made
		// in the same frame.
		Idle ();
		if (Vector2.Distance (transform.position, GameManager.instance.player.transform.position) < chaseDist
			|| _isHit) {
			eneState = EnemyState.CHASE;
			_isWalking = true;
		}
		break;
	// Patrol state, walk around the map randomly (Randomly generate a vector)
	case EnemyState.PATROL:
		Patrol ();
		// Only distance counts here. A hit taken while patrolling takes effect after the enemy
		// returns to idle.
		if(Vector2.Distance(transform.position, GameManager.instance.player.transform.position) < chaseDist ) {
			eneState = EnemyState.CHASE;
			_isWalking = true;
		}
		break;
	// Chase State, walk toward the player's direction
	case EnemyState.CHASE:
		ChasePlayer ();
		// While _isHit is set, leaving chaseDist does not send the enemy back to idle.
		if (Vector2.Distance (transform.position, GameManager.instance.player.transform.position) > chaseDist && !_isHit) {
			eneState = EnemyState.IDLE;
			_isWalking = false;
		}
		// If player is within range, enemy will change to attack
		if (Vector2.Distance (transform.position, GameManager.instance.player.transform.position) < attackDist) {
			// This check runs after the idle check, so being within attackDist wins in the same
			// frame.
			_collidingPlayer = true;
		} else {
			_collidingPlayer = false;
		}

		if (_collidingPlayer) {
			eneState = EnemyState.ATTACK;
			_isWalking = false;
		}
		break;
	// Attack player state, attack player if within specific range
	case EnemyState.ATTACK:
		AttackPlayer ();
		
		/* Prevents Animation from going into infinite loops by constant changing _collidingPlayer between 2 states */
		if (Vector2.Distance (transform.position, GameManager.instance.player.transform.position) > attackDist) {
			_collidingPlayer = false;
		}
		/* If Player went outside (collisionless) attack range */
		if (!_collidingPlayer){
			// A zero timer means the first swing starts at once when the enemy next reaches attack
			// range.
			_curAttTimer = 0f;
			_anim.SetBool ("Attack", false);
			eneState = EnemyState.CHASE;
			_isWalking = true;
		}
		break;
	default:
		break;
	}
}
	/* Melee Attack */
	void AttackPlayer() {

		// Kinematic with zero velocity holds the enemy in place during the attack.
		GetComponent<Rigidbody2D> ().velocity = Vector2.zero;
		GetComponent<Rigidbody2D> ().isKinematic = true;

		// Attack only if the timer has been reached and not interrupted
		if (!_isInterrupted) {
			// _curAttTimer starts at 0, so the first swing begins on the first attack frame.
			if (_curAttTimer <= 0) {

				_anim.SetBool ("Attack", true);
			} else {
				_curAttTimer -= Time.deltaTime;
			}
		/* Revert back to default normal state */
		} else {
			// An interruption restarts the full attackTimer wait, 1.5 s by default.
			_curAttTimer = attackTimer;
			_isInterrupted = false;

			_anim.SetBool ("Attack", false);
		}
		/* Post-Attack behaviour by changing the state */
		if (_anim.GetCurrentAnimatorStateInfo (0).IsName ("EnemySlash")) {
			if (_anim.GetCurrentAnimatorStateInfo (0).normalizedTime >= 1) {
				_anim.SetBool ("Attack", false);
				// The wait before the next swing counts from the end of the slash clip.
				_curAttTimer = attackTimer;
			}
		}
	}

	// Stops movement for the enemy
	void Idle() {
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		GetComponent<Rigidbody2D>().isKinematic = true;

		// If timer is not done, continue idling
		// Else, change to Patrol state
		if (_curIdleTimer < _idleDuration) {
			_curIdleTimer += Time.deltaTime;
		} else {
			_curIdleTimer = 0;
			eneState = EnemyState.PATROL;
			_isWalking = true;

			// Generate a random direction based on a radian angle
			// Use Sin and Cos to derive a 2D vector of the radian angle based on a unit circle
			float angle = Random.Range (0f, 360f) * Mathf.PI/180;
			// Degrees are converted to radians to get a unit vector. For example, 90 gives (0, 1).
			_direction = new Vector2 (Mathf.Cos(angle), Mathf.Sin(angle));

			// Initialize move timer to a random value between a range to enhance randomization and unpredictability
			_moveTimer = Random.Range (minMove, maxMove);
		}
	}

	// Movement around the map
	void Patrol() {
		Movement ();
		GetComponent<Rigidbody2D> ().isKinematic = false;
		// Movement duration has reached
		// Change back to Idle state
		// Increase randomization of time spent in idle by using a random bertween min and max
		if (_currentTimer < _moveTimer) {
			_currentTimer += Time.deltaTime;
		} else {
			eneState = EnemyState.IDLE;
			_isWalking = false;
			// A fresh idle length is drawn each time patrolling ends.
			_idleDuration = Random.Range (minIdle, maxIdle);
			_currentTimer = 0;
		}
	}

	void SetDirection(Vector2 inDirection) {
		// Null Handling for the GetComponent - return null if not found
		if (!GetComponent<Rigidbody2D> ()) {
			return;
		}

		Vector2 direction = inDirection;
		direction.Normalize ();


	}

	// Apply Movement to the component through vectors
	void Movement() {
		SetDirection(_direction);
		_anim.SetFloat ("SpeedX", _direction.x);
		_anim.SetFloat ("SpeedY", _direction.y);

		// _direction is unit length, so patrol speed scales with frame time the same way as
		// ChasePlayer.
		GetComponent<Rigidbody2D> ().velocity = _direction * speed * Time.deltaTime;
		if (_direction.x != 0 || _direction.y != 0) {
			_isWalking = true;
		} else {
			_isWalking = false;
		}
	}
}
