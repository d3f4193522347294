/*
 * Shrinks a health bar fill along X in proportion to health. It keeps the Awake scale as the full
 * size.
 */
using UnityEngine;

public class SpriteHealthBar : MonoBehaviour
{
    private Vector3 startScale;
    public Transform healthBarFill;
    public float health;
    void Awake()
    {
        startScale = healthBarFill.localScale;
    }
    public void SetHealth(float amount, float maxHealth = 100)
    {
        // A zero maximum returns before storing health, which avoids dividing by zero.
        if (maxHealth == 0)
        {
            Debug.Log("max health is 0");
            return;
        }
        health = amount;
        float scaleX = amount / maxHealth;
        // Negative health clamps to an empty bar, but nothing caps the upper end: 150 of 100 draws
        // the bar at 1.5 times its width.
        if (scaleX < 0)
        {
            scaleX = 0;
        }
        healthBarFill.localScale = new Vector3(startScale.x * scaleX, startScale.y, startScale.z);
    }
}
