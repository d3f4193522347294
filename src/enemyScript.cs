/*
 * Runs a networked enemy whose behaviour is decided on the server and shown on clients through
 * SyncVars. On the server, Update keeps a nearest-living-player target within chaseRadius and sets
 * the range flags and facing. FixedUpdate then walks toward the target or hits it on a timer and
 * sets animationString. Hooks on clients apply the synced health, level, flip and animation to the
 * health bars, scale and Spine skeleton. Hits enter through TakeDamage or TakeMagicalDamage, which
 * clients forward as commands. Emptying either health pool plays the death animation, drops loot,
 * credits the killer and hands the enemy to GameManager after five seconds.
 */
using System;
using System.Collections;
using Mirror;
using Spine.Unity;

using UnityEngine;

public class enemyScript : NetworkBehaviour
{
    /// <summary>
    /// SetLevel sets maxHealth to 100 + level * 2, so level 10 gives 120.
    /// </summary>
    public const int HEALTH_INC = 2;
    /// <summary>
    /// SetLevel adds (int)(level * 1.2) to the current damage, so level 10 adds 12, and each call
    /// adds again on top.
    /// </summary>
    public const float DAMAGE_INC = 1.2f;
    public const float XP_GAIN = 1.5f;
    public const int XP_GAIN_Base = 5;

    [SyncVar(hook = nameof(OnHealthChange))]
    public int health;

    [SyncVar(hook = nameof(OnMagicalHealthChange))]
    public int magicalHealth;
    public SpriteHealthBar healthBar;
    public SpriteHealthBar MagicalhealthBar;

    /// <summary>
    /// Synced so that client health bars divide by the same maximum as the server.
    /// </summary>
    [SyncVar]
    public float maxHealth;

    public int enemyAttackDamage = 10;

    public float speed;
    public float chaseRadius, attackRadius;
    public bool rotate;

  

    //autonomous

    private string animationHistory = "";

    [SyncVar(hook = nameof(OnAnimationDirectionChanged))]
    public string directionString = "Side";
    [SyncVar(hook = nameof(OnAnimationNameChanged))]
    public string animationString = "Idle";
    /// <summary>
    /// Seconds of FixedUpdate time spent in attack range between two hits.
    /// </summary>
    private float attackDuration = 1.4f;

    //autonomous/

    public playerNetwork target;

    Rigidbody2D rb2;

    public SkeletonAnimation animator;

    Vector2 movement;

    public Vector3 dir;

    public TextMesh enemyName, enemyLevel;

    public bool isInChaseRange;
    public bool isInAttackRange;

    public Transform uiEnemy;

    private MeshRenderer meshRenderer;

    public GameObject hitVfx;

    [SyncVar(hook = nameof(OnLevelChanged))]
    public int level;

    public Vector3 defScale;

    private Vector3 defaultPos;

    private void Awake()
    {
        meshRenderer = GetComponent<MeshRenderer>();

        scanCooldown = UnityEngine.Random.Range(0.5f, 1.5f);

    }
    void Start()
    {
        rb2 = GetComponent<Rigidbody2D>();


        // Applies the current synced direction and animation at start, because hooks only fire on
        // later changes.
        UpdateAnimation(directionString, animationString);

        defaultPos = transform.position;
    }

    void OnLevelChanged(int oldVal, int newVal)
    {
        // The server already ran SetLevel, so only clients rebuild the label; there, the writes to
        // synced fields change local copies only.
        if (isServer) return;
        SetLevel(newVal);
    }
    public void SetLevel(int _level)
    {

        if (enemyLevel != null)
        {
            enemyLevel.text = _level.ToString();
        }

        level = _level;

        //health
        int add = level * HEALTH_INC;
        maxHealth = 100 + add;
        health = (int)maxHealth;
        magicalHealth = (int)maxHealth;
        enemyAttackDamage += (int)(level * DAMAGE_INC);
    }


    private float playerDistCheckTimer;
    public const float disappearDistFromPlayer = 15;

    void LateUpdate()
    {
        LOD();

    }

    void LOD()
    {

        if (playerDistCheckTimer > 0)
        {
            playerDistCheckTimer -= Time.deltaTime;
            return;
        }

        // The random 1.5 to 2.5 second delay spreads these distance checks across frames for many
        // enemies.
        playerDistCheckTimer = UnityEngine.Random.Range(1.5f, 2.5f);

        if (playerNetwork.localPlayerTransform == null) return;

        // get the dist
        float dist = Vector3.Distance(playerNetwork.localPlayerTransform.position, transform.position);

        // if dist is over threshold, disable rendering
        meshRenderer.enabled = dist < disappearDistFromPlayer;
    }

    private float scanTimer;
    private float scanCooldown; // used to offset unit updates in case we have many same units that update at the same frame

    [SyncVar(hook = nameof(OnFlipped))]
    private bool isFlipped;
    float attackTimer;
    /// <summary>
    /// Mirror's [Server] attribute makes this return early on clients, so AI runs only on the
    /// server.
    /// </summary>
    [Server]
    private void Update()
    {
        if (health <= 0) return;

        if (target != null)

        {
            // Both flags use the target held before ScanPlayers below may replace it.
            isInChaseRange = Vector3.Distance(transform.position, target.transform.position) < chaseRadius;
            isInAttackRange = Vector3.Distance(transform.position, target.transform.position) < attackRadius;
        }
        else
        {
            isInChaseRange = false;
            isInAttackRange = false;
        }

        ScanPlayers();

        if (target != null)
            enemyFollow();
    }

    public void ScanPlayers()
    {
        if (scanTimer > 0)
        {
            scanTimer -= Time.deltaTime;
            return;
        }


        scanTimer = scanCooldown;
        playerNetwork[] objs = FindObjectsOfType<playerNetwork>();

        float minDist = float.MaxValue;
        playerNetwork minDistObj = null;
        foreach (playerNetwork pl in objs)
        {
            // Dead players are never chosen as targets.
            if (pl.health > 0)
            {
                float dist = Vector3.Distance(transform.position, pl.transform.position);
                if (dist < minDist)
                {
                    minDistObj = pl;
                    minDist = dist;
                }
            }
        }



        // With no living player, minDist stays float.MaxValue, so target is cleared.
        if (minDist < chaseRadius)
        {
            target = minDistObj;
        }
        else
        {
            target = null;
        }

    }

    void OnFlipped(bool oldVal, bool newVal)
    {


        // The server already set the scale in enemyFollow, so only clients apply the synced flip.
        if (isServer) return;

        //update only on client
        transform.localScale = new Vector3(defScale.x * (newVal ? -1 : 1), defScale.y, defScale.z);
        HandleFlip();
    }

    private void HandleFlip()
    {

        if (uiEnemy == null) return;

        // Giving the UI child a -1 x scale under a mirrored parent cancels out, so the text reads
        // normally.
        if (transform.localScale.x < 0)
        {
            uiEnemy.localScale = new Vector3(-1, 1, 1);
            return;

        }
        uiEnemy.localScale = new Vector3(1, 1, 1);

    }

    void enemyFollow()
    {

        // Movement


        if (Mathf.Abs(dir.y) > Mathf.Abs(dir.x))
        {
            if (dir.y < 0)
            {
                directionString = "Back";
            }
            else
            {
                directionString = "Front";
            }

        }
        else
        {
            directionString = "Side";
            if (dir.x < 0)
            {
                transform.localScale = new Vector3(defScale.x, defScale.y, 0);
                isFlipped = false;

            }
            else
            {
                transform.localScale = new Vector3(-defScale.x, defScale.y, 0);
                isFlipped = true;
            }

            HandleFlip();
        }

        // The animation is restarted only when the direction/name pair changes, not on every call.
        if (animationHistory != directionString + animationString)
        {
            UpdateAnimation(directionString, animationString);
        }

        animationHistory = directionString + animationString;

        // dir is recomputed after the facing above, so the facing always uses the dir from the
        // previous call.
        if (target != null)
        {
            dir = transform.position - target.transform.position;
        }

        dir.Normalize();

        // dir points from the target to the enemy, so the enemy moves against it.
        movement = -dir;
    }

    void OnAnimationDirectionChanged(string oldVal, string newVal)
    {


        // Client hooks rebuild the animation from the changed part plus the current value of the
        // other.
        UpdateAnimation(newVal, animationString);
    }

    void OnAnimationNameChanged(string oldVal, string newVal)
    {


        UpdateAnimation(directionString, newVal);
    }






    [Server]
    void FixedUpdate()
    {
        // A dead enemy stops moving, attacking and refreshing its bars.
        if (health <= 0 || magicalHealth <= 0)
        {
            return;
        }

        healthBar.SetHealth(health, maxHealth);
        MagicalhealthBar.SetHealth(magicalHealth, maxHealth);


        if (isInChaseRange && !isInAttackRange)
        {
            MoveEnemy(movement);
            animationString = "Walk";
        }



        // Example: with attackDuration 1.4, the first hit lands after 1.4 s in range, and
        // attackTimer keeps its value when the target leaves range.
        if (isInAttackRange)
        {
            rb2.velocity = Vector2.zero;

            animationString = "Attack";
            if (attackTimer < attackDuration)
            {
                attackTimer += Time.deltaTime;
            }
            else
            {
                attackTimer = 0;
                Attack();
            }


        }

        if (!isInAttackRange && !isInChaseRange)
        {
            animationString = "Idle";
        }
    }

    public void Attack()
    {
        // Only reached while isInAttackRange is true, which Update sets only when a target exists.
        target.TakeDamage(enemyAttackDamage);

    }
    private void MoveEnemy(Vector2 dir)

    {

        // The step is speed * deltaTime along dir, applied through the rigidbody so physics
        // resolves it.
        rb2.MovePosition((Vector2)transform.position + (dir * speed * Time.deltaTime));
    }

    void UpdateAnimation(string direction, string animationName)
    {
        StartCoroutine(CoroutineUpdateAnim(direction, animationName));
    }

    /// <summary>
    /// Waits in 0.1 s steps, logging each wait, until the Spine component, skeleton and animation
    /// state all exist.
    /// </summary>
    IEnumerator CoroutineUpdateAnim(string direction, string animationName)
    {
        while (animator == null)
        {
            yield return new WaitForSeconds(0.1f);
            Debug.LogError("animator is null!");
        }


        while (animator.skeleton == null)
        {

            yield return new WaitForSeconds(0.1f);
            Debug.LogError("animator skelton is null!");
        }

        while (animator.AnimationState == null)
        {

            yield return new WaitForSeconds(0.1f);
            Debug.LogError("animator state is null!");
        }

        // The skin is named after the direction, and the clip is "direction_name", such as
        // "Side_Walk".
        animator.skeleton.SetSkin(direction);
        animator.skeleton.SetSlotsToSetupPose();

        // Clips loop unless the name contains "death", so the death clip plays once.
        animator.AnimationState.SetAnimation(0, direction + "_" + animationName, !animationName.ToLower().Contains("death"));

        Debug.Log("Updating enemy animation " + direction + "_" + animationName);

    }


    [Command(requiresAuthority = false)]
    private void CmdTakeDamage(int damage, NetworkConnectionToClient sender = null)
    {


        // The killer id comes from the sending connection's identity, because the client path
        // passes only the damage.
        takedmg(damage, sender.identity.netId);

        Debug.Log("Enemy Attack Recieved ");

    }

    public void TakeDamage(int damage, uint id)
    {
        // On the server the given id is used directly; otherwise only the damage is sent and the
        // id is dropped.
        if (isServer)
        {
            takedmg(damage, id);
            return;
        }

        CmdTakeDamage(damage);


    }

    void takedmg(int damage, uint id)
    {

        // Either pool at zero means the enemy is dead, so later hits are ignored and death and
        // reward start only once.
        if (health <= 0 || magicalHealth <= 0) return;

        health -= damage;

        if (health <= 0)
        {
            StartCoroutine(couroutineDeath());

            playerNetwork[] players = FindObjectsOfType<playerNetwork>();

            // The player whose netId matches the attacker is credited with this enemy's level.
            foreach (playerNetwork pl in players)
            {
                if (pl.netId == id)
                {
                    pl.OnEnemyKilled(level);
                }
            }
        }

        Debug.Log("Enemy Takes Damage ***");
    }


    [Command(requiresAuthority = false)]
    private void CmdTakeMagicalDamage(int damage, NetworkConnectionToClient sender = null)
    {


        takeMagicalDmg(damage, sender.identity.netId);

        Debug.Log("Enemy Attack Recieved ");

    }

    public void TakeMagicalDamage(int damage, uint id)
    {
        if (isServer)
        {
            takeMagicalDmg(damage, id);
            return;
        }

        CmdTakeMagicalDamage(damage);


    }

    void takeMagicalDmg(int damage, uint id)
    {

        if (magicalHealth <= 0 || health <= 0) return;

        // Magical damage drains its own pool, and emptying it kills just like normal health.
        magicalHealth -= damage;

        if (magicalHealth <= 0)
        {
            StartCoroutine(couroutineDeath());

            playerNetwork[] players = FindObjectsOfType<playerNetwork>();

            foreach (playerNetwork pl in players)
            {
                if (pl.netId == id)
                {
                    pl.OnEnemyKilled(level);
                }
            }
        }

        Debug.Log("Enemy Takes Damage ***");
    }



    IEnumerator couroutineDeath()
    {
        //performe death animation..
        animationString = "Death";
        UpdateAnimation(directionString, animationString);

        Vector3 spawnLoc = transform.position;
        // Loot spawns at the enemy's x and y, using the z of the first loot spawn point.
        spawnLoc.z = GameManager.instance.LootSpawnPointsParent.GetChild(0).position.z;
        NetworkServer.Spawn(Instantiate(GameManager.instance.GetRandomLoot(), spawnLoc, Quaternion.identity));


        // WaitForSecondsRealtime ignores Time.timeScale, so the corpse stays for five real
        // seconds.
        yield return new WaitForSecondsRealtime(5);


        // The server reports the death directly, while a client goes through CmdDie, which by
        // default needs authority over this object.
        if (isServer)
        {
            GameManager.OnEnemyDeath(this, defaultPos);
        }
        else
        {
            CmdDie();
        }
    }
    [Command]
    private void CmdDie()
    {

        GameManager.OnEnemyDeath(this, defaultPos);
    }

    public void OnHealthChange(int oldVlaue, int newValue)
    {
        // Runs when the synced health arrives, so client bars follow server damage.
        healthBar.SetHealth(newValue, maxHealth);
    }
    public void OnMagicalHealthChange(int oldVlaue, int newValue)
    {
        MagicalhealthBar.SetHealth(newValue, maxHealth);
    }
}
