/*
 * Keeps per-type loot counts in an InventoryItemsCollection and applies consumables to the
 * playerNetwork on the same object. UseItem and DropItem look up the slot's type by index and take
 * one unit through RemoveItem. They then either raise health or ask playerNetwork to drop a
 * pickup. RemoveItem saves player data before changing any count, and UpdateUI has an empty body.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Serializable record of one loot kind: type key, icon, prefab, held count and a spawnProbability
/// defaulting to 50.
/// </summary>
[System.Serializable]
public class LootData
{
    public string type;
    public Sprite image;
    public GameObject prefab;
    public int count;
    public int spawnProbability = 50;

}

public class Inventory : MonoBehaviour
{
    public Transform inventorySlotsParent;
    public InventoryItemsCollection lootData;
    public InventoryManager inventoryManager;
    playerNetwork playerNet;

    void Awake()
    {
        playerNet = GetComponent<playerNetwork>();
    }

    void UseItem(int index)
    {

        // if player at full health - don't waste item
        if (playerNet.health >= 100)
        {
            return;
        }
        if (!RemoveItem(lootData.items[index].type))
        {
            return;
        }
        // Gains per type: apple +10, potion +35, potion2 +25, meat +40, strawberry +5; any other
        // type still uses up the unit with no effect.
        switch (lootData.items[index].type)
        {
            case "apple":
                playerNet.SetHealth(playerNet.health + 10);
                break;

            // red potion
            case "potion":
                playerNet.SetHealth(playerNet.health + 35);
                break;

            // blue potion
            case "potion2":
                playerNet.SetHealth(playerNet.health + 25);
                break;

            case "meat":
                playerNet.SetHealth(playerNet.health + 40);
                break;

            case "strawberry":
                playerNet.SetHealth(playerNet.health + 5);
                break;

        }


    }
    void DropItem(int index)
    {
        Debug.Log("Dropping item " + index);
        if (RemoveItem(lootData.items[index].type))
        {
            playerNet.DropPickup(lootData.items[index].type);
        }
        else
        {
            Debug.Log("No items to drop in slot " + index);
        }
    }

    // Add newly gained item to inventory
    public void AddItem(string type)
    {
        inventoryManager.AddInvItem(type);
    }

    // remove used or dropped item from inventory
    public bool RemoveItem(string type)
    {
        playerNet.SavePlayerData();


        // Only the first entry with a matching type is touched, and a zero count there returns
        // false with nothing changed.
        foreach (item i in lootData.items)
        {

            if (i.type == type)
            {
                if (i.count > 0)
                {
                    i.count--;
                    break;
                }
                else
                {
                    return false; // no items to remove
                }
            }
        }
        UpdateUI();
        return true;
    }

    public int GetStock(string type)
    {
        int stock = 0;

        foreach (item i in lootData.items)
        {

            if (i.type == type)
            {
                // Stock stays 0 when no entry has the type.
                stock = i.count;
                break;
            }
        }
        UpdateUI();
        return stock;
    }

    public void UpdateUI()
    {

    }
}
