/*
 * Runs one player's side of farming: the pop-up near an item, the timed fill bar, and the server
 * requests that claim and then remove the item. ShowPopUp records the item as activeItem, and the
 * pop-up button calls Interact. Interact claims the item (directly on the server, through
 * CmdDeactivateItem on a client), keeps it as farmingItem and starts CoroutineFarm. When the timer
 * reaches farmingTime, the coroutine hides the pop-up, requests destruction by network id and adds
 * the loot to the inventory.
 */
using Mirror;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FarmManager : NetworkBehaviour
{
    public InventoryManager inventory;
    public RectTransform uiPopUp;
    public Image fillupImage;
    public FarmItem activeItem;

    public FarmItem farmingItem;

    private void Awake()
    {
        HidePopUp();
        uiPopUp.GetComponentInChildren<Button>().onClick.AddListener(Interact);
    }

    public void ShowPopUp(FarmItem item)
    {
        // While one item is being farmed, pop-ups for every other item are ignored, so activeItem
        // stays on the farmed item.
        if (farmingItem != null && farmingItem != item)
        {
            return;
        }
        // A claimed item is still offered to the player farming it, but no other player gets a
        // pop-up for it.
        if (item.isAvailable == false && farmingItem != item)
        {
            return;
        }

        activeItem = item;
        uiPopUp.gameObject.SetActive(true);
        // Screen-space pixel offset that places the pop-up up and to the right of the item.
        var offset = new Vector3(100, 50, 50);
        uiPopUp.position = Camera.main.WorldToScreenPoint(item.transform.position) + offset;
    }

    public void HidePopUp()
    {
        uiPopUp.gameObject.SetActive(false);
        fillupImage.fillAmount = 0;
    }

    void Interact()
    {
        if (activeItem == null)
        {
            Debug.LogError("Cant farm an item without having one");
            return;
        }

        if (activeItem.isAvailable == false)
        {
            Debug.Log("This item is already being farmed", gameObject);
            return;
        } else
        {
            if (isServer)
            {
                // The host is the server and can write the SyncVar directly; a client must ask
                // through a Command.
                activeItem.isAvailable = false;
            } else
            {
                CmdDeactivateItem(activeItem.gameObject);
            }


            farmingItem = activeItem;
        }

        StartCoroutine(CoroutineFarm());
    }

    [Command]
    void CmdDeactivateItem(GameObject item)
    {
        if (item == null)
        {
            return;
        }
        FarmItem farmItem = item.GetComponent<FarmItem>();
        if (farmItem == null)
        {
            return;
        }
        farmItem.isAvailable = false;
    }

    IEnumerator CoroutineFarm()
    {
        float timer = 0;
        uiPopUp.GetComponentInChildren<TMP_Text>().text = "Farming";
        fillupImage.gameObject.SetActive(true);
        // Progress runs from 0 to 1 over farmingTime seconds; with the default 30, fillAmount is
        // 0.5 after 15 seconds.
        while(timer < activeItem.farmingTime)
        {
            timer += Time.deltaTime;
            fillupImage.fillAmount = timer / activeItem.farmingTime;
            uiPopUp.position = Camera.main.WorldToScreenPoint(activeItem.transform.position);
            uiPopUp.gameObject.SetActive(true);
            yield return null;
        }
        HidePopUp();
      
        DestroyItem(farmingItem.GetComponent<NetworkIdentity>().netId);
        Debug.Log("Requesting to delete this item ", farmingItem);
        
        farmingItem = null;
        uiPopUp.GetComponentInChildren<TMP_Text>().text = "Farm";

        inventory.AddInvItem(activeItem.lootDrop);
    }

    void DestroyItem(uint itemNetId)
    {
        if (isServer)
        {
            FarmingManager.instance.DestroyItemByID(itemNetId);
        }
        else
        {
            CmdDestroyItem(itemNetId);
        }
    }

    [Command]
    void CmdDestroyItem(uint itemNetId)
    {
        // Removal goes ahead only if the id still names a spawned FarmItem that has been claimed,
        // so unclaimed items are not destroyed on request.
        if (!NetworkServer.spawned.TryGetValue(itemNetId, out NetworkIdentity identity) || identity == null)
        {
            return;
        }
        FarmItem farmItem = identity.GetComponent<FarmItem>();
        if (farmItem == null || farmItem.isAvailable)
        {
            Debug.Log("Ignoring destroy request for an item that is not being farmed", gameObject);
            return;
        }
        FarmingManager.instance.DestroyItemByID(itemNetId);
    }
}
