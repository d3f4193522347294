/*
 * Networked player for a Mirror multiplayer game, keeping health, kill count, XP, name, coins and
 * the character-appearance JSON in SyncVars. Each Set* method writes the value on the server or
 * forwards it through a Command from a client. On Start the local player loads saved progress from
 * Firestore, and SavePlayerData writes it back whenever health or kill count changes, once loading
 * has finished. The same component also drives quests, XP and level maths with their UI, melee,
 * bow and magic attacks, death and respawn, and pickups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Firebase.Extensions;
using Firebase.Firestore;
using Mirror;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

using Assets.HeroEditor4D.Common.Scripts.CharacterScripts;
using Assets.HeroEditor4D.Common.Scripts.Enums;
using Assets.HeroEditor4D.Common.Scripts.ExampleScripts;
using Spine;

public class playerNetwork : NetworkBehaviour
{
    /// <summary>
    /// Shared by melee, bow and magic attacks: any of them starts this cooldown and blocks all
    /// three until attackTimer runs down in Update.
    /// </summary>
    public const float ATTACK_COOLDOWN = 0.6f;

    [HideInInspector] public StatManager statManager;

    public Character4D character;
    public characterManager characterMan;
    [SyncVar(hook = nameof(OnHealthChanged))]
    public int health = 100;
    [SyncVar(hook = nameof(OnDirectionChanged))]
    public Vector2 directionNetwork;
    [SyncVar(hook = nameof(OnAnimChanged))]
    public int animIntNetwork;
    [SyncVar(hook = nameof(onKillCountChange))]
    public int enemyKillCount;
    [SyncVar(hook = nameof(OnXpChanged))]
    public int XP;

    [SyncVar]
    public string playerName;

    [SyncVar]
    public int playerCoin;

    [SyncVar]
    public string myCharJson;

    /// <summary>
    /// Read from the static selection when this component is constructed; this is the value
    /// SavePlayerData stores as characterJson.
    /// </summary>
    public string selectedCharacterJson = CharacterSelection.selectedCharJson;

    public int lvlByKills
    {
        get
        {
            return GetLevelForKills(enemyKillCount);
        }
    }
    /// <summary>
    /// One level per full 10 kills: 25 kills runs the loop for 10 and 20 and returns 2; 0 to 9
    /// kills, or a negative count, returns 0.
    /// </summary>
    public int GetLevelForKills(int kills)
    {
        int level = 0;

        for (int killsSoFar = 10; killsSoFar <= kills; killsSoFar += 10)
            level++;

        return level;
    }
    public int lvl
    {
        get
        {
            // Consider the player had no kills and is level 1
            return GetLevelByXp(XP);
        }

    }



    /// <summary>
    /// Level N covers XP above 100·2^(N-2) up to 100·2^(N-1). For example 150 gives log2(1.5)+1 ≈
    /// 1.58, which ceils to 2, and 400 gives exactly 3. At 50 the result is log2(0.5)+1 = 0, which
    /// is clamped to 1.
    /// </summary>
    public int GetLevelByXp(int xp)
    {
        int level = Mathf.CeilToInt(Mathf.Log(xp / 100f, 2) + 1);
        if (level <= 0) level = 1;
        return level;
    }

    /// <summary>
    /// Gives the XP at which the given level ends. Because level 0 is clamped to 1,
    /// GetXpForLevel(0) equals GetXpForLevel(1), and XpSliderVal relies on that equality.
    /// </summary>
    public int GetXpForLevel(int level)
    {
        if (level <= 0) level = 1;
        return Mathf.FloorToInt(100 * Mathf.Pow(2, level - 1)); // level 1 -> 100, level 2 -> 200, level 3 -> 400...
    }

    public float XpSliderVal
    {
        get
        {
            int xpForLevel = GetXpForLevel(lvl);
            int xpForPreviousLevel = GetXpForLevel(lvl - 1);
            // Only at level 1 do both values come out as 100, so the lower bound is forced to 0
            // and the bar spans 0–100. Example: XP 300 is level 3, so the span is 200–400 and the
            // value is (300-200)/200 = 0.5.
            if (xpForLevel == xpForPreviousLevel)
            {
                xpForPreviousLevel = 0;
            }
            int totalXpForLevel = xpForLevel - xpForPreviousLevel;
            int currentXpForLevel = XP - xpForPreviousLevel;
            return (float)currentXpForLevel / totalXpForLevel;
        }
    }

    [Header("UI Stuff")]
    public TMP_Text txtEnemyKillCount;
    public TMP_Text txtPlayerName;
    public TMP_Text questText;
    public GameObject questUI;
    public TMP_Text coinText;

    public TMP_Text xpText;
    public TMP_Text lvlText;
    public Slider xpSlider;
    public GameObject[] xpSliderSlots;
    public TMP_Text xpEnableTxt;


    public GameObject canvas;
    [SerializeField]
    public Slider healthBar;
    public Slider armorBar;

    public Inventory inventory;
    /// <summary>
    /// Static and set only by the local player's Start; registerQuestAction depends on it already
    /// being set.
    /// </summary>
    public static Transform localPlayerTransform;

    public GameObject healthVfx;
    public GameObject damageVfx;
    public GameObject levelUpVfx;

    public QuestScriptable currentQuest;

    public List<QuestAction> questActions;
    public List<string> completedQuests;

    public GameObject projectile;
    public GameObject arrowRange;

    /// <summary>
    /// Activates only the registered QuestActions whose questData matches this quest; the others
    /// stay as they are.
    /// </summary>
    public void QuestFunction(QuestScriptable questData)
    {
        currentQuest = questData;
        questText.text = questData.questTitle;
        questUI.SetActive(true);
        foreach (var action in questActions)
        {
            if (action.questData == questData)
            {
                action.activate();
            }
        }
    }

    public void CompleteQuest(QuestScriptable questData)
    {
        // Any quest other than the current one is refused, so completing twice or completing with
        // no active quest changes nothing.
        if (questData != currentQuest)
        {
            Debug.LogError("Completed a quest that wasnt even active");
            return;
        }

        completedQuests.Add(currentQuest.name);
        currentQuest = null;
        questText.text = "Quest Completed! Found 1000 coins from Cave-Chest";
        // The reward goes through SetPlayerCoins, which takes the Command path on a client.
        SetPlayerCoins(playerCoin + questData.rewardAmount);
        coinText.text = playerCoin.ToString();
        StartCoroutine(DelayUI());
    }
    private IEnumerator DelayUI()
    {
        // Uses real time, so the panel closes after 10 seconds even if timeScale is changed.
        yield return new WaitForSecondsRealtime(10);
        questUI.SetActive(false);

    }
    public static void registerQuestAction(QuestAction action)
    {
        // Throws unless the local player's Start has already stored localPlayerTransform.
        localPlayerTransform.GetComponent<playerNetwork>().questActions.Add(action);
    }

    private void Start()
    {
        // Remote copies hide their UI. A pure client also asks the server for that player's
        // appearance, because ClientRpc broadcasts sent before this object existed on the client
        // were never received.
        if(!isLocalPlayer)
        {
            canvas.SetActive(false);
            if (!isServer)
            {
                CmdRequestCharJson();
            }
            return;
        }
        localPlayerTransform = transform;
        cameraRPG.instance.SetTarget(transform);
        // The Firestore load runs asynchronously; isLoaded stays false until its callback runs, so
        // saves triggered before then do nothing.
        LoadPlayerData();
        statManager.OnStatsChanged += ConfigArmorHealthSliders;
        // A host sets the name and appearance SyncVars directly and broadcasts the look; a client
        // has to go through Commands, because SyncVars only sync from server to clients.
        if (isServer)
        {
            playerName = gplayAuth.userNameCloud;
            myCharJson = CharacterSelection.selectedCharJson;

            RpcBroadcastCharJson(CharacterSelection.selectedCharJson);
        }
        else
        {
            CmdSetName(gplayAuth.userNameCloud);
            CmdSetCharJson(CharacterSelection.selectedCharJson);
        }
    }

    private void LoadCharFromJson(string json)
    {
        // Null or empty JSON is ignored, so an unset myCharJson leaves the current look in place.
        if (string.IsNullOrEmpty(json))
            return;

        character.FromJson(json, true);
    }

    /// <summary>
    /// Becomes true only after a successful load, whether or not a saved document existed. A
    /// faulted or cancelled load leaves it false, and saving stays off for the rest of the session.
    /// </summary>
    public bool isLoaded = false;
    public void SavePlayerData()
    {
        Debug.Log("*** Save Method Got Called ! ***");
        // The load itself calls SetEnemyKillCount and SetHealth, whose hooks call this method;
        // this check stops half-loaded or default values from overwriting the stored document.
        if (!isLoaded)
        {
            Debug.Log("*** Save Method Return ***");
            return;
        }
            
        var db = FirebaseFirestore.DefaultInstance;
        Dictionary<string, object> playerData = new Dictionary<string, object>()
        {
            {"playerInventory", JsonConvert.SerializeObject(inventory.inventoryManager.GetEntries())},
            {"playerHealth", health},
            {"playerCoin", playerCoin},
            {"killCount", enemyKillCount},
            {"xp", XP},
            {"completedQuest", completedQuests},
            {"playerStats" , statManager.PlayerStats},
            {"characterJson" , selectedCharacterJson}
        };

        // SetAsync replaces the whole document keyed by the user id. The inventory is stored as a
        // JSON string and read back as Dictionary<int, string>.
        db.Collection("PlayerData").Document(gplayAuth.userID).SetAsync(playerData).ContinueWithOnMainThread(task =>
        {
            // The outcome is only logged; nothing retries a failed save.
            if (task.IsCompleted && !task.IsFaulted && !task.IsCanceled)
                Debug.Log("**** Save Completed Firestore ****");
            else
                Debug.Log("**** Failed to save data to firestore **** " + task.Exception);
        });

    }
    

    public void LoadPlayerData()
    {
        Debug.Log("**** Data Load method got called ****");
        // ContinueWithOnMainThread runs the callback on Unity's main thread, so it can safely
        // touch components and UI.
        FirebaseFirestore.DefaultInstance.Collection("PlayerData").Document(gplayAuth.userID).GetSnapshotAsync(Source.Default).ContinueWithOnMainThread(task =>
        {
            if (task.IsFaulted || task.IsCanceled)
            {
                Debug.LogError("**** Failed to load data from firestore **** " + task.Exception);
                return;
            }
            DocumentSnapshot snapshot = task.Result;

            if (snapshot.Exists)
            {
                Debug.Log("**** Found previous Data to load ****");
                // Fetch the Data and Override the defaults

                int killCount = snapshot.GetValue<int>("killCount");
                // Kill count and XP go through the server-routing setters, so a client's loaded
                // values reach the server through Commands.
                SetEnemyKillCount(killCount);

                SetXP(snapshot.GetValue<int>("xp"));

                int coins = snapshot.GetValue<int>("playerCoin");
                SetPlayerCoins(coins);

                int health = snapshot.GetValue<int>("playerHealth");

                // The stored health is applied and shown here, but ResetHealthAndArmor further
                // down replaces it with the maximum derived from the stats.
                SetHealth(health);
                this.healthBar.value = health;
                this.armorBar.value = health;

                // We will deserialize the second Dictionary
                Dictionary<int, string> backpack = JsonConvert.DeserializeObject<Dictionary<int, string>>(snapshot.GetValue<string>("playerInventory"));
                inventory.inventoryManager.SetInventory(backpack);

                this.completedQuests = snapshot.GetValue<List<string>>("completedQuest");

                // Stats have to be loaded before ResetHealthAndArmor, because the health and armor
                // maximums are computed from them.
                this.statManager.loadFromCloudSave(snapshot.GetValue<Dictionary<string, int>>("playerStats"));
                ResetHealthAndArmor();
                isLoaded = true;
                return;
            }
            Debug.Log("**** No previous data to load ****");
            isLoaded = true;
        });
    }

    [Command]
    private void CmdSetName(string nameValue)
    {
        playerName = nameValue;
    }

    /// <summary>
    /// requiresAuthority = false lets a client call this on another player's object. The reply is
    /// broadcast, so every client reloads that player's look, not only the client that asked.
    /// </summary>
    [Command(requiresAuthority = false)]
    void CmdRequestCharJson()
    {
        RpcBroadcastCharJson(myCharJson);
    }
    [Command]
    void CmdSetCharJson(string newValue)
    {
        myCharJson = newValue;
        RpcBroadcastCharJson(newValue);
        // The server applies the look to its own copy as well, because a dedicated server does not
        // execute ClientRpcs.
        LoadCharFromJson(newValue);
    }
    [ClientRpc]
    void RpcBroadcastCharJson(string newValue)
    {
        LoadCharFromJson(newValue);
    }
    private void OnDirectionChanged(Vector2 oldVal, Vector2 newVal)
    {
        character.SetDirection(newVal);
    }

    private void OnAnimChanged(int oldVal, int newVal)
    {
        // The local player already drives its own animator, so applying the synced state to it
        // would fight local input.
        if (isLocalPlayer) return;

        character.AnimationManager.SetState((CharacterState)newVal);
    }

    private enemyScript closestEnemy
    {
        get
        {
            // Can be null when rangeEnemyFinder has no target; the bow attack checks for this
            // before firing and again after its delay.
            return rangeEnemyFind.targetEnemy;
        }
    }

    private rangeEnemyFinder rangeEnemyFind;
    private void Awake()
    {
        rangeEnemyFind = GetComponent<rangeEnemyFinder>();
    }

    private float attackTimer;
    [HideInInspector] public PlayerAttack playerAttack;

    private void Update()
    {

        // Only the owning instance counts down the cooldown and sends its facing and animator
        // "State" integer every frame. The host writes them directly and a client sends them
        // through a Command.
        if (isLocalPlayer)
        {
            if (attackTimer > 0)
            {
                attackTimer -= Time.deltaTime;
            }
            if (isServer)
            {
                SetAnimationData(character.Direction, character.Animator.GetInteger("State"));
            }
            else
            {
                CmdUpdateAnim(character.Direction, character.Animator.GetInteger("State"));
            }
            healthBar.value = health;
            armorBar.value = health;
            txtEnemyKillCount.text = enemyKillCount.ToString();
            coinText.text = playerCoin.ToString();
            txtPlayerName.text = gplayAuth.userNameCloud;
        }
        // Runs on every instance, including remote players, whatever their UI references point to.
        ShowXP();
        ShowLevel();
    }

    [Command]
    void CmdUpdateAnim(Vector2 direction, int animState)
    {
        SetAnimationData(direction, animState);
    }

    void SetAnimationData(Vector2 direction, int animState)
    {
        directionNetwork = direction;
        animIntNetwork = animState;
        // On the server, a remote player's copy gets the new state applied right away; the
        // SyncVars then carry the same values to the clients.
        if (!isLocalPlayer)
        {
            character.AnimationManager.SetState((CharacterState)animState);
            character.SetDirection(direction);
            return;
        }
    }

    private void OnHealthChanged(int oldVal, int newVal)
    {
        if (!isLocalPlayer)
        {
            return;
        }
        // The effect depends only on whether the value went up or down, so setting an equal value
        // shows no effect but still triggers a save.
        if (oldVal < newVal)
        {
            //heal
            var heal = Instantiate(healthVfx, character.characterTransform());
            heal.transform.localPosition = Vector3.zero;
            // Reassigning the parent keeps the world position, so the effect spawns at the
            // character's spot and then follows the player's root object.
            heal.transform.parent = transform;
            heal.AddComponent<vfxScript>();
        }
        else if (oldVal > newVal)
        {
            //dmg
            var dmgRec = Instantiate(damageVfx, character.characterTransform());
            dmgRec.transform.localPosition = new Vector3(0, 5f, 0);
            dmgRec.transform.parent = transform;
            dmgRec.AddComponent<vfxScript>();
        }
        // Any health change on the local player tries to save, but SavePlayerData does nothing
        // until loading has finished.
        SavePlayerData();
        healthBar.value = newVal;
        armorBar.value = newVal;
    }

    private void onKillCountChange(int oldval, int newval)
    {
        if (!isLocalPlayer)
        {
            return;
        }
        SavePlayerData();
    }

    private void OnXpChanged(int oldVal, int newVal)
    {
        if (!isLocalPlayer)
        {
            return;
        }
        int oldLevel = GetLevelByXp(oldVal);
        int newLevel = GetLevelByXp(newVal);
        // Levels are compared rather than raw XP, so a gain that crosses two thresholds at once
        // still shows a single effect and one message.
        if (newLevel > oldLevel)
        {
            int levelChange = newLevel - oldLevel;
            var dmgRec = Instantiate(levelUpVfx, character.characterTransform());
            dmgRec.transform.localPosition = Vector3.zero;
            dmgRec.transform.parent = transform;

            // The level-up message stays visible for 25 real seconds.
            StartCoroutine(uiTxtDelay(25f, levelChange));
            statManager.RefreshUI();
        }
    }

    public void SetHealth(int newvalue)
    {
        // Same server-or-Command pattern as the other setters: on the server the SyncVar is
        // written and the bars are updated at once; a client only sends the Command and waits for
        // the value to sync back.
        if (isServer)
        {
            this.health = newvalue;
            healthBar.value = newvalue;
            armorBar.value = newvalue;
        }
        else
        {
            CmdSetHealth(newvalue);
        }
    }

    public void SetEnemyKillCount(int newValue)
    {
        if (isServer)
        {
            this.enemyKillCount = newValue;
        }
        else
        {
            CmdSetEnemyKillCount(newValue);
        }
    }

    public void SetXP(int newValue)
    {
        if (isServer)
        {
            this.XP = newValue;
        }
        else
        {
            CmdSetXP(newValue);
        }
    }

    [Command]
    void CmdSetXP(int newValue)
    {
        this.XP = newValue;
    }

    public void SetPlayerCoins(int newVal)
    {
        if (isServer)
        {
            playerCoin = newVal;
        }
        else
        {
            CmdSetPlayerCoin(newVal);
        }
    }

    [Command]
    private void CmdSetPlayerCoin(int newVal)
    {
        playerCoin = newVal;
    }


    [Command]
    void CmdSetEnemyKillCount(int newValue)
    {
        this.enemyKillCount = newValue;
    }
    [Command]
    void CmdSetHealth(int newValue)
    {
        this.health = newValue;
    }

    #region spinePlayerStuff

    #region AttackOrDamageReceive
    /// <summary>
    /// Writes the health SyncVar directly, so the change only propagates when this runs on the
    /// server.
    /// </summary>
    public void TakeDamage(int attackDamage)
    {
        serverTakeDmg(attackDamage);
    }

    void serverTakeDmg(int damage)
    {
        // Health is not clamped and can go negative. On a host, further hits while dead reach
        // death, whose isDead check stops it from running again.
        health = health - damage;

        if (health <= 0)
        {
            // The Rpc plays death on every client, and the direct call covers the server's own
            // copy.
            RpcDeath();
            death();
        }
    }

    #endregion

    #endregion

    #region UIMethods;

    #region UIElementsForMenu

    #region xpAndLevel
    private float xpTimer;

    public void ShowXP()
    {
        // Throttled so the XP text and slider update about once per second instead of every frame.
        if (xpTimer > 0)
        {
            xpTimer -= Time.deltaTime;
            return;
        }
        else
        {
            xpTimer = 1;
        }
        // Rounds to the nearest hundred: 1260 XP becomes 12.6, rounds to 13 and is shown as
        // "1300".
        xpText.text = (Mathf.RoundToInt(this.XP / 100f) * 100f).ToString();
        xpSlider.value = XpSliderVal;

        int numLines = 10;
        // Ten segments; segment i lights when the slider value is above i/10, so a value of 0.5
        // lights segments 0 to 4.
        for (int i = 0; i < numLines; i++)
        {
            float floatVal = (float)i / numLines;
            xpSliderSlots[i].SetActive(xpSlider.value > floatVal);
        }

    }

    public void ShowLevel()
    {
        lvlText.text = this.lvl.ToString();
    }

    public void OnEnemyKilled(int enemyLevel)
    {
        // Writes the SyncVars directly, so this has to run on the server. A level-1 enemy gives
        // only XP_GAIN_Base, and each level above that adds floor(XP_GAIN·(level-1)).
        this.enemyKillCount = enemyKillCount + 1;
        // add the exel point for moder enemys
        this.XP = XP + (enemyScript.XP_GAIN_Base + Mathf.FloorToInt(enemyScript.XP_GAIN * (enemyLevel - 1)));
    }
    private IEnumerator uiTxtDelay(float delayTime, int levelChange)
    {
        xpEnableTxt.gameObject.SetActive(true);
        yield return new WaitForSecondsRealtime(delayTime);
        xpEnableTxt.gameObject.SetActive(false);
    }
    #endregion
    
    // for testing coin system

    public void AddCoin()
    {
        // Writes the SyncVar directly, so the new total only propagates when this runs on the
        // server.
        playerCoin = playerCoin + 100;
        coinText.text = playerCoin.ToString();
    }
    #endregion

    #endregion UIMethods



    #region DeathAndRespawn
    [ClientRpc]
    public void RpcDeath()
    {
        death();
    }

    public void death()
    {
        // Once per death: on the host the Rpc has run it already, and later hits find it dead.
        if (isDead)
        {
            return;
        }
        Debug.Log("Death called");
        character.AnimationManager.Die();
        isDead = true;
        // isDead blocks repeated deaths until the coroutine clears it.
        StartCoroutine(CouroutineWaitDeath());
    }

    private IEnumerator CouroutineWaitDeath()
    {
        // After three real seconds isDead is cleared before respawning, so the respawned player
        // can die again.
        yield return new WaitForSecondsRealtime(3f);
        isDead = false;
        playerRespawn();

    }

    /// <summary>
    /// Set by death and cleared by CouroutineWaitDeath; death checks it so that it runs only once
    /// per death.
    /// </summary>
    public bool isDead = false;

    #endregion

    #region attack

    public void OnAttack()
    {
        if (attackTimer > 0)
        {
            return;
        }
        // The cooldown is checked before the weapon is switched, so a rejected attack leaves the
        // equipped weapon unchanged.
        characterMan.SetActiveWeapon(78);
        attackTimer = ATTACK_COOLDOWN;
        if (isLocalPlayer)
        {
            PlayAttackAnim();
            playerAttack.Attack(false);
            // The attacker plays its animation locally. The host broadcasts it; a client sends a
            // Command, which plays it on the server copy and then broadcasts.
            if (isServer)
            {
                RpcPlayAttackAnim();
            }
            else
            {
                CmdPlayAttackAnim();
            }
        }
    }

    public int RangeDmg = 10;
    public float arrowDelay;
    /// <summary>
    /// Unlike the melee and magic attacks, this sends no network call of its own; the cooldown is
    /// spent only when a target exists.
    /// </summary>
    public void OnRangeAttack()
    {
        if(attackTimer > 0)
        {
            return;
        }
        if (closestEnemy == null)
        {
            return;
        }
        attackTimer = ATTACK_COOLDOWN;
        characterMan.EquipBow();
        PlayAttackAnim();
        // fire arrow after delay
        StartCoroutine(ArrowShootDelay());
    }
    IEnumerator ArrowShootDelay()
    {
        // Scaled time, unlike the realtime waits used for the UI and for death.
        yield return new WaitForSeconds(arrowDelay);
        if (closestEnemy == null)
        {
            yield break;
        }

        Vector3 startPosOfArrow = transform.position;
        // Both points are fixed when the arrow fires, so the arrow flies to where the enemy was at
        // that moment.
        Vector3 endPosOfArrow = closestEnemy.transform.position;

        Vector3 dirToTheEnemy = (endPosOfArrow - startPosOfArrow).normalized;

        startPosOfArrow += dirToTheEnemy * arrowShootOffset;

        startPosOfArrow += Vector3.up * arrowShootHeightOffset;
        endPosOfArrow += Vector3.up * arrowShootHeightOffset;

        float angle = Mathf.Atan2(dirToTheEnemy.y, dirToTheEnemy.x) * Mathf.Rad2Deg;
        // Subtracting 90° turns the object's local up axis onto the direction of travel: a target
        // straight to the right gives angle 0 and a rotation of -90°.
        Quaternion rot = Quaternion.Euler(0, 0, angle - 90);
        // The spawn position leaves out the height offset, but moveArrow moves the arrow to the
        // raised start point on its first frame.
        GameObject arrowTemp = Instantiate(arrowRange, transform.position + dirToTheEnemy * arrowShootOffset, rot);

        StartCoroutine(moveArrow(arrowTemp.transform, startPosOfArrow, endPosOfArrow, closestEnemy));
    }
   
    IEnumerator moveArrow(Transform arrow, Vector3 start, Vector3 destination, enemyScript target)
    {
        //move the arrow
        float distance = Vector3.Distance(start, destination);

        // Travel time scales with distance: 6 units at an arrowSpeed of 2 takes 3 seconds.
        float duration = distance / arrowSpeed;
        float timer = 0;

        while (timer < duration)
        {
            arrow.transform.position = Vector3.Lerp(start,
                destination, timer / duration);

            timer += Time.deltaTime;
            yield return null;
        }
        // Unity's null check also treats a destroyed enemy as null. A living target takes the
        // damage wherever it has moved since the arrow fired.
        if (target != null)
        {
            target.TakeDamage(RangeDmg, netId);
        }
        Destroy(arrow.gameObject);
    }

   

    public void OnMagicAttack()
    {
        if(attackTimer > 0)
        {
            return;
        }
        attackTimer = ATTACK_COOLDOWN;
        // The local player runs the magic attack and then the normal attack with true; as with
        // melee, the animation reaches other instances through Rpc or Command.
        if (isLocalPlayer)
        {
            PlayAttackAnim();
            playerAttack.MagicalAttack();
            playerAttack.Attack(true);
            if (isServer)
            {
                RpcPlayAttackAnim();
            }
            else
            {
                CmdPlayAttackAnim();
            }
        }
    }

    [Command]
    void CmdPlayAttackAnim()
    {
        PlayAttackAnim();
        RpcPlayAttackAnim();
    }

    [ClientRpc]
    void RpcPlayAttackAnim()
    {
        // The owner has already played the animation locally, so playing it again here would play
        // it twice.
        if (isLocalPlayer)
        {
            return;
        }
        PlayAttackAnim();
    }

    void PlayAttackAnim()
    {
        // Weapon types not listed here produce no attack animation.
        switch (character.WeaponType)
        {
            case WeaponType.Melee1H:
            case WeaponType.Paired:
                character.AnimationManager.Slash(false);
                break;
            case WeaponType.Melee2H:
                character.AnimationManager.Slash(true);
                break;

            case WeaponType.Bow:
                character.AnimationManager.ShotBow();
                break;

            default:
                break;
        }
    }
    #endregion;


    #region Respawn

    public void playerRespawn()
    {
        Debug.Log("Respawning");
        ResetHealthAndArmor();
        healthBar.value = health;
      
        character.AnimationManager.SetState(CharacterState.Idle);

        // Random.Range with integers excludes its upper bound, so any child of the spawn-point
        // parent can be picked.
        Transform randomSpawnPoint = GameManager.instance.spawnPointsPlayer.GetChild(Random.Range(0, GameManager.instance.spawnPointsPlayer.childCount));
        this.transform.position = randomSpawnPoint.position;
    }

    #endregion

    #region ArmorAndHealthSetup

    private void ResetHealthAndArmor()
    {
        // Use stats manager to get the health value
        this.healthBar.maxValue = statManager.GetEffectiveValue("health");
        // Health starts at the health stat plus defence. With health 100 and defence 20, the
        // health bar runs 0–100 and the armor bar runs 100–120. Both show 120 as full, and below
        // 100 the armor bar sits at its minimum while the health bar shows the rest.
        this.health = statManager.GetEffectiveValue("health") + statManager.GetEffectiveValue("defence");
        this.armorBar.maxValue = health;
        this.armorBar.minValue = healthBar.maxValue;
        this.armorBar.value = health;
    }

    /// <summary>
    /// Runs when stats change; it recomputes the bar ranges the same way as ResetHealthAndArmor but
    /// keeps the current health.
    /// </summary>
    private void ConfigArmorHealthSliders()
    {
        // Use stats manager to get the health value
        this.healthBar.maxValue = statManager.GetEffectiveValue("health");
        float maxArmor = statManager.GetEffectiveValue("health") + statManager.GetEffectiveValue("defence");
        this.armorBar.maxValue = maxArmor;
        this.armorBar.minValue = healthBar.maxValue;
        this.armorBar.value = health;
        this.healthBar.value = health;
    }
    #endregion

    #region PickupsAndInventory

    public void PickupObject(pickup item)
    {
        // Only the server may grant pickups. The host's own player adds the item directly; for a
        // remote player, the owning client is told through an Rpc.
        if (!isServer)
        {
            Debug.LogError("Cant call command on client, 403");
            return;
        }
        if (isLocalPlayer)
        {
            //do on server
            pickupObject(item.lootData.type);
        }
        else
        {
            //do on client
            RpcPickupObject(item.lootData.type);
        }
    }

    [ClientRpc]
    void RpcPickupObject(string type)
    {
        if (!isLocalPlayer)
        {
            // The Rpc reaches every client, but only the owner adds the item to its inventory.
            return;
        }
        pickupObject(type);
    }
    private void pickupObject(string type)
    {
        inventory.AddItem(type);
    }

    public void DropPickup(string type)
    {
        // The host drops the item at an offset of (0.85, 0.6), while a drop requested by a client
        // spawns at (4, 0).
        if (isServer)
        {
            GameManager.instance.SpawnPickup(type, transform.position + new Vector3(.85f, .6f));
        }
        else
        {
            CmdDropPickup(type);
        }
    }

    [Command]
    void CmdDropPickup(string type)
    {
        GameManager.instance.SpawnPickup(type, transform.position + new Vector3(4f, 0f));
    }

    #endregion

    #region magicalAttack;
    public int MagicAttackWeaponIndex = 52;
    private int magicalDmg;


    public void MagicalAttack(Vector3 direction, float magicalProjectileSpawnOffset, int dmg)
    {
        if (isServer)
        {
            // Projectiles exist only on the server and are then network-spawned, so the hit
            // callback below runs on the server's copy of this player.
            magicalAttack(direction, magicalProjectileSpawnOffset, dmg);
        }
        else
        {
            CmdMagicalAttack(direction, magicalProjectileSpawnOffset, dmg);
        }
    }
    [Command]
    private void CmdMagicalAttack(Vector3 direction, float magicalProjectileSpawnOffset, int dmg)
    {
        magicalAttack(direction, magicalProjectileSpawnOffset, dmg);
    }
    private void magicalAttack(Vector3 direction, float magicalProjectileSpawnOffset, int dmg)
    {
        // A single field holds the damage for all projectiles, so each hit uses the damage of the
        // most recent cast.
        magicalDmg = dmg;
        GameObject projectileTemp =Instantiate(projectile,transform.position + direction * magicalProjectileSpawnOffset,Quaternion.identity);
        RangeProjectile rangeTemp = projectileTemp.GetComponent<RangeProjectile>();
        rangeTemp.direction = direction;
        rangeTemp.OnHit.AddListener(OnMagicalHit);
        rangeTemp.shooterId = netId;
        NetworkServer.Spawn(projectileTemp);
    }

    private void OnMagicalHit(enemyScript victim)
    {
        // Adds twice the intelligence stat: a base of 10 with intelligence 5 deals 20.
        int dmgTemp = magicalDmg + statManager.GetEffectiveValue("intelligence")*2;
        Debug.Log("magic damage amount " + dmgTemp);
    
        victim.TakeMagicalDamage(dmgTemp, netId);
    }

    #endregion
    #region bowAndArrowRange;
    [SerializeField]
    public float arrowSpeed = 2f;

        [SerializeField]
    public float arrowShootOffset = 1f;
    [SerializeField]
    public float arrowShootHeightOffset = 1f;

    public void GoBackMenu()
    {
        // Stops the network client, then loads the "GameLogin" scene.
        startClient.instance.networkManager.StopClient();
        SceneManager.LoadScene("GameLogin");
    }
    #endregion;

}
