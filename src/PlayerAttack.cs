/*
 * Runs the local player's melee and magical attacks. Awake hands this component to pnet, and Start
 * removes it from non-local copies. Start also ties damage to the strength stat. Attack casts a
 * line along the facing direction, which GetPlayerLookDir reads from whichever direction object is
 * active, and damages the first enemy it reaches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;

public class PlayerAttack : NetworkBehaviour
{
    public StatManager statManager;

    private float timeBetweenAttacks;
    public float startTimeBtwAttacks;

    public LayerMask enemyMask;
    public float attackRange;
    public Vector3 castOffset;
    public int damage;

    public playerNetwork pnet;

    public GameObject projectile;

    public GameObject leftAnim;
    public GameObject rightAnim;
    public GameObject upAnim;
    public GameObject downAnim;

    private void Awake()
    {
        // Awake runs before the isLocalPlayer check in Start, so pnet receives this reference on
        // every copy.
        pnet.playerAttack = this;
    }
    void Start()
    {
        if (!isLocalPlayer)
        {
            // Only the local copy survives, so remote copies never subscribe to stat changes.
            Destroy(this);
            return;
        }
        //setting the damage as strength when stats change
        statManager.OnStatsChanged += onStatChange;
    }

    public void onStatChange()
    {
        // Damage only follows strength after a stats-change event fires; until then it keeps its
        // serialized value.
        damage = statManager.GetEffectiveValue("strength");
    }

    IEnumerator couroutineAttack(bool isMagical)
    {
        // Uses unscaled time, so a lowered timeScale does not stretch the 0.6 second delay.
        yield return new WaitForSecondsRealtime(0.6f);
        Attack(isMagical);
    }

    public void Attack(bool isMagical)
    {
        if(pnet.health <= 0)
        {
            return;
        }

        Vector3 lookDir = GetPlayerLookDir();

        // Only colliders on enemyMask can stop the line, and the first one within attackRange is
        // returned.
        RaycastHit2D hitInfo = Physics2D.Linecast(transform.position + castOffset, castOffset + transform.position + lookDir * attackRange, enemyMask);


        //if no hit then return
        if (hitInfo.collider == null)
        {
            return;
        }

        var target = hitInfo.collider.transform.GetComponent<enemyScript>();

        //checks if its an enemy
        if (target != null)
        {
            //calculates the damage by adding the demage * 5 of the players lvl
            var damageToDeal = damage + pnet.lvl * 5;
            // With damage 10 at lvl 3, damageToDeal is 10 + 3 * 5 = 25 for either kind of hit.
            if (isMagical)
            {
                target.TakeMagicalDamage(damageToDeal, netId);
            }
            else
            {
                target.TakeDamage(damageToDeal, netId);
            }
            Debug.Log("Attacked enemy " + damageToDeal);

        }
        else
        {
            Debug.Log("Not an enemy : " + hitInfo.collider.transform.name);
            return;
        }

    }


    public float magicalProjectileSpawnOffset = 1f;
    /// <summary>
    /// Passes raw damage to pnet, without the level bonus that Attack adds.
    /// </summary>
    public void MagicalAttack()
    {
        if (pnet.health <= 0)
        {
            return;
        }

        Vector3 lookDir = GetPlayerLookDir();

        //creates a projectile in the look dir
        pnet.MagicalAttack(lookDir, magicalProjectileSpawnOffset, damage);
    }

    Vector3 GetPlayerLookDir()
    {
        // Right is the fallback when no direction object is active; if several are active, left
        // wins, then right, up, down.
        Vector3 lookDir = Vector3.right;
        if (leftAnim.activeSelf)
        {
            lookDir = Vector3.left;
        }
        else if (rightAnim.activeSelf)
        {
            lookDir = Vector3.right;
        }
        else if (upAnim.activeSelf)
        {
            lookDir = Vector3.up;
        }
        else if (downAnim.activeSelf)
        {
            lookDir = Vector3.down;
        }
        return lookDir;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        // Draws the same segment Attack casts, showing the current reach and facing in the editor.
        Gizmos.DrawLine(transform.position + castOffset, castOffset + transform.position + GetPlayerLookDir() * attackRange);
    }
}
