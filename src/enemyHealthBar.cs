/*
 * Refreshes the enemy's health bar from its current and maximum health about twice a second.
 */
using UnityEngine;

public class enemyHealthBar : MonoBehaviour
{
    public enemyScript enemy;

   
    float timer = 0;

    private void Update()
    {

        // The timer counts down past zero and is then reset to 0.5, so the first refresh comes on
        // the second frame.
        if (timer >= 0)
            timer -= Time.deltaTime;
        else
        {
            timer = 0.5f;
            enemy.healthBar.SetHealth(enemy.health, enemy.maxHealth);
        }
        
    }
}
