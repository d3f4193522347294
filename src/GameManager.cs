/*
 * Populates a Mirror networked scene from the server. On start, the server spawns an enemy with a
 * random level at each child of every entry's spawn parent, and one loot prefab at each child of
 * the loot parent. A killed enemy goes through the static OnEnemyDeath, which finds the spawn
 * entry by prefab name and respawns it at the same place and level after 30 seconds. SpawnPickup
 * spawns the prefab of the first inventory item whose type matches.
 */
using UnityEngine;
using System.Collections.Generic;
using Mirror;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// One kind of enemy together with the level range its spawns draw from.
/// </summary>
[System.Serializable]
public class EnemySpawnEntry
{
    public Transform spawnParent;
    public GameObject prefab;
    public int minEnemyLevel = 1;
    public int maxEnemyLevel = 10;
}

public class GameManager : NetworkBehaviour
{
    public List<EnemySpawnEntry> enemySpawns;
    public Transform LootSpawnPointsParent;
    public Transform spawnPointsPlayer;
    public static GameManager instance;
    public List<LootData> lootDatas;
    public InventoryItemsCollection inventoryItems;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // Clients skip spawning, since NetworkServer.Spawn replicates server objects to them.
        if (isServer)
        {
            // Spawn enemies
            foreach (var spawn in enemySpawns)
            {
                for (int i = 0; i < spawn.spawnParent.childCount; i++)
                {
                    GameObject go = Instantiate(spawn.prefab, spawn.spawnParent.GetChild(i).position, Quaternion.identity);

                    NetworkServer.Spawn(go);

                    // Get random enemy level
                    int enemyLevel = Random.Range(spawn.minEnemyLevel, spawn.maxEnemyLevel);

                    // Set max health accordling to level
                    go.GetComponent<enemyScript>().SetLevel(enemyLevel);
                }
            }

            // Spawn loot at spawn positions
            for (int i = 0; i < LootSpawnPointsParent.childCount; i++)
            {
                NetworkServer.Spawn(Instantiate(GetRandomLoot(), LootSpawnPointsParent.GetChild(i).position, Quaternion.identity));
            }
        }
    }

    public GameObject GetRandomLoot()
    {
        // The first entry is the fallback when no roll succeeds.
        GameObject lootPrefab = lootDatas[0].prefab;
        foreach (LootData item in lootDatas)
        {
            // Each entry gets its own roll in list order and the first hit wins. For example,
            // spawnProbability 30 passes when the roll in 0 to 99 is below 30.
            if (Random.Range(0, 100)< item.spawnProbability)
            {
                lootPrefab = item.prefab;
                break;
            }
        }

        return lootPrefab;
    }

    public void SpawnPickup(string type, Vector3 position)
    {
        foreach (item item in inventoryItems.items)
        {
            if(item.type == type)
            {
                NetworkServer.Spawn(Instantiate(item.prefab, position, Quaternion.identity));
                return;
            }
        }
    }

    public static void OnEnemyDeath(enemyScript enemy, Vector3 spawnPos)
    {
        // Routes through the instance stored by Awake, so a GameManager must exist in the scene.
        instance.onEnemyDeath(enemy, spawnPos);
    }

    public void onEnemyDeath(enemyScript enemy, Vector3 spawnPos)
    {
        if (!isServer)
        {
            Debug.LogError("Server function called on client. This cant happen");
            return;
        }

        // Get Name of prefab
        string name = enemy.transform.name;

        // Get enemies level
        int level = enemy.level;

        // Destroy Enemy game object
        NetworkServer.Destroy(enemy.gameObject);


        // Loop through enemy prefabs to check for a name match
        foreach (EnemySpawnEntry e in enemySpawns)
        {
            // Instances carry the prefab name plus "(Clone)", so stripping that suffix recovers
            // the prefab name. The first entry whose prefab name contains it is used.
            if (e.prefab.name.Contains(name.Replace("(Clone)", "")))
            {
                // Spawn a new enemy later when found prefab
                StartCoroutine(SpawnLater(e.prefab, spawnPos, 30f, level));
                Debug.Log("Found enemy prefab for " + name);
                return;
            }
        }
        // If prefab have not been found log an error
        Debug.LogError("Unable to find matching prefab for " + name);
    }

    /// <summary>
    /// Runs as a coroutine on this GameManager, so the respawn only happens if this object lives
    /// through the wait.
    /// </summary>
    IEnumerator SpawnLater(GameObject go, Vector3 pos, float timer, int level)
    {
        yield return new WaitForSeconds(timer);
        GameObject tempGo = Instantiate(go, pos, Quaternion.identity);
        NetworkServer.Spawn(tempGo);
        // The level is applied after spawning, the same way as in Start.
        tempGo.GetComponent<enemyScript>().SetLevel(level);
    }
}
