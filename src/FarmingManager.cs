/*
 * Runs a server-only respawn cycle for farmable items placed at fixed positions. Start expands
 * each spawn-point group into one entry per child transform, and Update keeps polling those
 * entries. When an entry is empty and timeToReSpawn seconds have passed since its destroyedTime,
 * Update spawns a networked copy of the prefab there. DestroyItem and DestroyItemByID clear an
 * entry and stamp the current time, which starts that slot's countdown again.
 */
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class FarmingManager : NetworkBehaviour
{

    public static FarmingManager instance;

    /// <summary>
    /// Seconds an entry must stay empty, measured from destroyedTime, before Update respawns it.
    /// </summary>
    public float timeToReSpawn = 180f;

    public List<FarmingSpawnPoints> farmingPoints;

    public List<FarmingPositionEntry> farmingItems;



    void Awake()
    {

        instance = this;
    }

    void Start()
    {

        // Clients remove this component, so only the server builds the list and calls
        // NetworkServer.Spawn.
        if (!isServer)
        {
            Destroy(this);
            return;
        }

        farmingItems = new List<FarmingPositionEntry>();

        // Each child of pointsParent becomes its own entry sharing the group's prefab, so a group
        // with 4 children yields 4 entries.
        foreach (FarmingSpawnPoints sp in farmingPoints)
        {
            for (int i = 0; i < sp.pointsParent.childCount; i++)
            {
                farmingItems.Add(new()
                {
                    prefab = sp.prefab,
                    spawnLocation = sp.pointsParent.GetChild(i)
                });
            }
        }

        for (int i = 0; i < farmingItems.Count; i++)
        {


            // With 180, destroyedTime becomes -180, and Time.time + 180 exceeds 180 once Time.time
            // is above zero, so every slot fills without waiting a full cycle.
            farmingItems[i].destroyedTime = -timeToReSpawn;
        }




    }

    void Update()
    {


        for (int i = 0; i < farmingItems.Count; i++)
        {
            FarmingPositionEntry entry = farmingItems[i];
            // Unity's overloaded == also treats a destroyed GameObject as null, so that slot
            // counts as empty too.
            if (entry.spawnedItem == null)
            {
                if (Time.time - entry.destroyedTime > timeToReSpawn)
                {

                    Spawn(i);
                }
            }
        }
    }

    public void Spawn(int index)
    {

        FarmingPositionEntry entry = farmingItems[index];
        GameObject SpawnedItem = Instantiate(entry.prefab, entry.spawnLocation.position, Quaternion.identity);
        farmingItems[index].spawnedItem = SpawnedItem;
        // Instantiate only creates the object on the server, and this call replicates it to
        // clients.
        NetworkServer.Spawn(SpawnedItem);
    }

    public void DestroyItem(GameObject item)
    {

        int index = 0;
        for (int i = 0; i < farmingItems.Count; i++)
        {
            if (farmingItems[i].spawnedItem == item)
            {
                index = i;
                break;
            }
        }

        // Stamping the time here starts the respawn countdown that Update checks.
        farmingItems[index].destroyedTime = Time.time;
        farmingItems[index].spawnedItem = null;

        NetworkServer.Destroy(item);
    }

    public void DestroyItemByID(uint itemNetId)
    {
        Debug.Log("Destroying farming item " + itemNetId);

        int index = 0;
        for (int i = 0; i < farmingItems.Count; i++)
        {

            // Empty slots are skipped so GetComponent is never called on a null item.
            if (farmingItems[i].spawnedItem == null) continue;

            var netIdentity = farmingItems[i].spawnedItem.GetComponent<NetworkIdentity>();

            if (netIdentity.netId == itemNetId)
            {
                index = i;


                // Removal is left to the item's own FarmItem.DestroySelf rather than done here
                // with NetworkServer.Destroy.
                farmingItems[i].spawnedItem.GetComponent<FarmItem>().DestroySelf();

                break;
            }
        }


        farmingItems[index].destroyedTime = Time.time;
        farmingItems[index].spawnedItem = null;
    }


}


[System.Serializable]
public class FarmingPositionEntry
{
    public Transform spawnLocation;
    public GameObject prefab;
    public GameObject spawnedItem;
    public float destroyedTime;
}


[System.Serializable]
public class FarmingSpawnPoints
{
    public Transform pointsParent;
    public GameObject prefab;

}
