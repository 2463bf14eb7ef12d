/*
 * Reacts to the player entering this trigger: it finds the first boss enemy within the area's
 * CircleCollider2D radius, shows that boss's name and remaining health on the UI, and then removes
 * the area.
 */
using UnityEngine;

public class BossAreaBehaviour : MonoBehaviour {

    void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.GetComponent<PlayerBehaviour>())
        {
            ShowBossHealth();
        }
    }

    void ShowBossHealth()
    {
        Collider2D[] overlapCols = Physics2D.OverlapCircleAll(transform.position, GetComponent<CircleCollider2D>().radius);

        for (int i = 0; i < overlapCols.Length; i++)
        {
            if (overlapCols[i].gameObject.GetComponent<EnemyBehaviour>())
            {
                EnemyBehaviour bossEnemy = overlapCols[i].gameObject.GetComponent<EnemyBehaviour>();

                if (bossEnemy.isBoss)
                {
                    GameManager.instance.uiManager.ShowBossHealth(true, bossEnemy.enemyName, 0.0f);
                    GameManager.instance.uiManager.UpdateBossHealth(bossEnemy.GetRemainingHealth);
                    break;
                }
            }
        }

        // This runs whether or not a boss was found, so the area fires only once.
        Destroy(gameObject);
    }
}
