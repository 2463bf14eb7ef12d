/*
 * Applies a skill to enemies within a circle. The code finds every collider within range of
 * castPosition and keeps those tagged "Enemy". For AOE, it can spawn a particle at the cast point,
 * then spawns a fading hit particle on each of up to maxCount enemies and damages each one. SINGLE
 * matches no action.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillEffectManager : MonoBehaviour {

	public enum SkillTypes {SINGLE, AOE};
	
	void Awake() {
		GameManager.instance.skillEffectManager = this;
	}
	
	public void CastSkill(int damage, GameObject particleEnemyHit, Vector3 castPosition, float fadeDuration, float fadeDelay, SkillTypes type = SkillTypes.SINGLE, float range = 1, int maxCount = 1, bool castAtPosition = true, GameObject particleCast = null, bool parentToPlayer = false) {
		Collider2D[] colliders = Physics2D.OverlapCircleAll(castPosition, range);
		List<GameObject> enemies = new List<GameObject>();
		
		// Check the list for enemies
		foreach (Collider2D col in colliders) {
			if (col.gameObject.tag == "Enemy")
				enemies.Add(col.gameObject);
		}
		
		switch (type) {
			case SkillTypes.SINGLE:
				break;
				
			case SkillTypes.AOE:
				// maxCount is limited to the number of enemies found. For example, maxCount 5 with
				// 3 enemies hit gives 3 hits, which keeps enemies[i] within range.
				if (enemies.Count < maxCount) {
					maxCount = enemies.Count;
				}
				
				if (castAtPosition) {
					GameObject particle = null;
					
					// Without a cast particle, the hit particle is shown at the cast point. Only a
					// cast particle can be attached to the player.
					if (!particleCast) {
						particle = Instantiate(particleEnemyHit, castPosition, Quaternion.identity);
					} else {
						particle = Instantiate(particleCast, castPosition, Quaternion.identity);
						
						if (parentToPlayer) {
							particle.transform.parent = GameManager.instance.player.transform;
						}
					}

					particle.AddComponent<DestroyBehaviour>();
					particle.GetComponent<DestroyBehaviour>().SetDestroyProperties(DestroyBehaviour.DestroyTypes.PARTICLEFADE, fadeDuration, fadeDelay);
				}
				
				// Enemies are hit in the order that OverlapCircleAll returned them, and each one
				// must have an EnemyBehaviour.
				for (int i = 0; i < maxCount; i++) {
					GameObject particle = Instantiate(particleEnemyHit, enemies[i].transform.position, Quaternion.identity);
					particle.AddComponent<DestroyBehaviour>();
					particle.AddComponent<DestroyBehaviour>();
					particle.GetComponent<DestroyBehaviour>().SetDestroyProperties(DestroyBehaviour.DestroyTypes.PARTICLEFADE, fadeDuration, fadeDelay);
					enemies[i].GetComponent<EnemyBehaviour>().DamageEnemy(damage);
				}
				break;
		}
	}
}
