using UnityEngine;

/// <summary>
/// Tracks one enemy per spawner and respawns it delay seconds after it is destroyed.
/// </summary>
public class EnemySpawner : MonoBehaviour {
	[Tooltip ("Starts spawning of enemies")]
	public bool willSpawn = true;

	[Tooltip ("Type of enemy to spawn")]
	public EnemyBehaviour.EnemyTypes type;

	[Tooltip ("State of enemy when spawned")]
	public EnemyBehaviour.EnemyState state;

	[Tooltip ("What kind of enemy to spawn")]
	public GameObject enemySpawn;

	[Tooltip ("Whether to spawn manually from other means")]
	public bool manualSpawn = false;

	[Tooltip ("Do you want the enemy to respawn when killed")]
	public bool canRespawn = false;

	[Tooltip ("Enemy will respawn after a certain period")]
	public float delay = 5f;

	float _currentTimer;
	GameObject _enemy;

	// Use this for initialization
	void Start () {
		if (willSpawn) {
			Spawn (type);
		}

		_currentTimer = delay;
	}
	
	// Update is called once per frame
	void Update () {
		if (willSpawn) {
			/* If the enemy is destroyed, try and respawn */
			if (!_enemy && canRespawn) {
				// The countdown only runs while no enemy exists. With delay 5, a new enemy appears
				// 5 s after the last one dies.
				if (_currentTimer <= 0) {
					// With manualSpawn the timer still cycles but nothing spawns. StartSpawn does
					// the spawning instead.
					if (!manualSpawn) {
						Spawn (type);
					}
					_currentTimer = delay;				
				} else {
					_currentTimer -= Time.deltaTime;
				}
			}
		}
	}

	/* Enables bool if it is self-managed */
	public void StartSpawn() {
		willSpawn = true;
		// Spawns immediately, whatever manualSpawn is.
		Spawn (type);
		_currentTimer = delay;
	}

	/* Spawns the enemy as a child object of the enemy spawner */
	void Spawn(EnemyBehaviour.EnemyTypes enemyToSpawn) {
		/* Altering using the prefabs */
		if (enemySpawn) {
			// A set prefab takes precedence over type.
			_enemy = Instantiate (enemySpawn, transform.position, Quaternion.identity);
			// Parenting ties the enemy's lifetime to the spawner's.
			_enemy.transform.parent = transform;

			if (_enemy.GetComponent<EnemyBehaviour> ()) {
				_enemy.GetComponent<EnemyBehaviour> ().EneState = state;
			}
		} else {
			switch (enemyToSpawn) {
			case EnemyBehaviour.EnemyTypes.MELEE:
				// Fallback prefabs load from Resources and must carry the matching enemy
				// component.
				_enemy = Instantiate (Resources.Load ("Enemy/Enemy Melee"), transform.position, Quaternion.identity) as GameObject;
				// Spawn the enemy as a child to the enemy spawner
				_enemy.transform.parent = transform;
				// This is to initialize the current state of the inidividual enemy
				// By default, it will set to the IDLE state.
				_enemy.GetComponent<EnemyMelee> ().EneState = state;
				break;
			case EnemyBehaviour.EnemyTypes.RANGED:
				_enemy = Instantiate (Resources.Load ("Enemy/Enemy Range"), transform.position, Quaternion.identity) as GameObject;
				// Spawn the enemy as a child to the enemy spawner
				_enemy.transform.parent = transform;
				// This is to initialize the current state of the inidividual enemy
				// By default, it will set to the IDLE state.
				_enemy.GetComponent<EnemyRange> ().EneState = state;
				break;
			default:
				break;
			}
		}
	}

	public float GetCurrentTimer{
		get{ return _currentTimer;}
	}
}
