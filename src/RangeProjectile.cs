/*
 * Networked projectile that moves each frame and uses a circle overlap to hit enemies. Player
 * colliders are ignored, other non-enemy colliders end the projectile, and enemies raise OnHit
 * first. Destruction is driven by the server, which tells clients to destroy their copies, each
 * leaving a hit effect.
 */
using Mirror;
using UnityEngine;
using UnityEngine.Events;

public class RangeProjectile : NetworkBehaviour
{
    public float speed;
    public float distance;
    public float lifetime;
    public float hitLifetime;
    public LayerMask isEnemy;
    public Vector3 direction;
    public uint shooterId;
    public float castRadius;
    public GameObject hitEffectVfx;
    public UnityEvent<enemyScript> OnHit;
    public bool isLocalp;
    void Start()
    {
        // The lifetime timer only destroys the projectile on the server, because DestroyProjectile
        // does nothing elsewhere.
        Invoke("DestroyProjectile", lifetime);

    }

    void Update()
    {
        isLocalp = isLocalPlayer;
        // Translate moves in local space, so direction is turned by the projectile's rotation.
        transform.Translate(direction * speed * Time.deltaTime);
        //overlap circle to detect enemy
        Collider2D collider = Physics2D.OverlapCircle(transform.position, castRadius);
        if (collider != null)
        {
            enemyScript enemy = collider.GetComponent<enemyScript>();
            // A collider counts as a player when its root object has playerNetwork, which also
            // covers child colliders of a player.
            bool isPlayer = collider.transform.root.GetComponent<playerNetwork>() != null;
            Debug.Log($"{shooterId} shot {collider.name}({netId}), has player? : {isPlayer}");
            if (isPlayer)
            {
                return;
            }
            if (enemy == null)
            {
                DestroyProjectile();
                return;
            }
            // OnHit runs on every instance that detects the enemy, but only the server goes on to
            // remove the projectile.
            OnHit.Invoke(enemy);
            DestroyProjectile();
        }

    }

    void DestroyProjectile()
    {
        // Clients reach destroyProjectile only through the RPC.
        if (isServer)
        {
            RpcDestroyProjectile();
            destroyProjectile();
        }
    }
    [ClientRpc]
    void RpcDestroyProjectile()
    {
        destroyProjectile();
    }
    void destroyProjectile()
    {
        Instantiate(hitEffectVfx, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, castRadius);
    }
}
