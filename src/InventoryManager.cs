/*
 * Manages the slot-based inventory UI, where each slot's child ItemInventory is the item it holds.
 * Items are added by type name, looked up in lootsData, and placed as a new prefab instance in the
 * rightmost empty slot. Every placement saves player data through playerNetwork. GetEntries and
 * SetInventory convert between the slots and a dictionary from slot index to type.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryManager : MonoBehaviour
{
    public playerNetwork pnet;
    public InventorySlot[] inventorySlots;
    public InventoryItemsCollection lootsData;
    public GameObject ItemInventoryPrefab;
    public List<item> startingItems;

    public bool resetInventory;

    public item selectedItem;

    /// <summary>
    /// Ticking resetInventory in the Inspector clears the slots once, because the flag switches
    /// itself back off.
    /// </summary>
    void OnValidate()
    {
        if (resetInventory)
        {
            resetInventory = false;

            // find all inventory slots and clear their data
            foreach (InventorySlot slot in inventorySlots)
            {
                slot.Clear();
            }
        }
    }

    /// <summary>
    /// Linear search in which the first item with the type wins; null is returned when none
    /// matches.
    /// </summary>
    public item GetItemByType(string type)
    {
        foreach(item i in lootsData.items)
        {
            if(i.type == type)
            {
                return i;
            }
        }
        Debug.Log("Could not find anything for " + type);
        return null;
    }

    // Start is called before the first frame update
    void Start()
    {
        foreach (item i in startingItems)
        {
            AddInvItem(i);
        }
    }

    /// <summary>
    /// Keys are slot indices and empty slots are skipped; items in slots 0 and 3 give exactly two
    /// entries, keyed 0 and 3.
    /// </summary>
    public Dictionary<int, string> GetEntries()
    {
        Dictionary<int, string> data = new Dictionary<int, string>();
        for (int i = 0; i < inventorySlots.Length; i++)
        {
            var itemUI = inventorySlots[i].GetComponentInChildren<ItemInventory>();
            if (itemUI != null && itemUI.item != null)
            {
                data.Add(i, itemUI.item.type);
            }
        }
        return data;
    }

    public void SetInventory(Dictionary<int,string> data)
    {
        Clear();
        foreach (var entry in data)
        {
            SpawnNewItem(GetItemByType(entry.Value), inventorySlots[entry.Key]);
        }
    }

    public bool UseItem(item i)
    {
        // don't open item if we're at full health
        if (pnet.health >= 100)
        {
            return false;
        }

        // use item and save that player data
        pnet.SetHealth(pnet.health +i.healthIncrease);
        pnet.SavePlayerData();

        return true;
    }

    public void SelectItem(item itemI)
    {
        selectedItem = itemI;
    }

    public void DropItem(item i)
    {
        pnet.DropPickup(i.type);
        pnet.SavePlayerData();
    }

    public void AddInvItem(string type)
    {
        AddInvItem(GetItemByType(type));
    }

    public void AddInvItem(item item)
    {
        // start from right to left - for slot control
        for(int i = inventorySlots.Length - 1; i >= 0; i--)
        {
            InventorySlot slot = inventorySlots[i];

            // check if there is a child with an ItemInventory component

            ItemInventory itemInSlot = slot.GetComponentInChildren<ItemInventory>();

            // if the slot is empty
            if (itemInSlot == null)
            {
                SpawnNewItem(item, slot);
                return;
            }
        }
        Debug.Log("Slots are full");
    }

    public void Clear()
    {
        for (int i = 0; i < inventorySlots.Length; i++)
        {
            // if there is a child - destroy it
            if (inventorySlots[i].transform.childCount > 0)
            {
                // Only the first child of each slot is removed.
                Destroy(inventorySlots[i].transform.GetChild(0).gameObject);
            }
        }
    }

    void SpawnNewItem(item item, InventorySlot slot)
    {
 
        // Parenting to the slot makes the instance the slot's child, which is how GetEntries and
        // AddInvItem find a slot's item.
        GameObject newItemObj = Instantiate(ItemInventoryPrefab, slot.transform);

        ItemInventory invItem = newItemObj.GetComponent<ItemInventory>();
        invItem.Set(item, this);

        pnet.SavePlayerData();

    }
}

[System.Serializable]
public class InventoryEntry
{
    public int slot;
    public string item;
}
