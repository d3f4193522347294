/*
 * Each frame, picks the nearest enemy within radius and places a lock indicator above it. The
 * indicator is hidden when no enemy is in range.
 */
using UnityEngine;

public class rangeEnemyFinder : MonoBehaviour
{
    public enemyScript[] enemies;
    public float radius = 10f;
    public Transform lockIndicator;
    public enemyScript targetEnemy;
    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, radius);
    }
    void Start()
    {

    }

    void Update()
    {
        enemies = FindObjectsOfType<enemyScript>();
        // The start value is above radius, so the radius check alone bounds the pick.
        float lowestDist = radius * 10;
        targetEnemy = null;
        for(int i = 0; i < enemies.Length; i++)
        {
            // The Vector2 casts drop z, so distance is measured on the 2D plane only.
            float dist = Vector3.Distance((Vector2)enemies[i].transform.position, (Vector2)transform.position);
            if (dist < radius && dist < lowestDist)
            {
                targetEnemy = enemies[i];
                lowestDist = dist;
            }
        }
        lockIndicator.gameObject.SetActive(targetEnemy != null);
        if (targetEnemy != null)
        {
            lockIndicator.position = targetEnemy.transform.position + new Vector3(0,0.62f,0);
        }
    }
}
