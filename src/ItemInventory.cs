/*
 * Inventory icon that can be dragged between slots, clicked to use, or dropped out of the
 * inventory. During a drag it moves to an ancestor four levels up and follows the pointer. An
 * InventorySlot's OnDrop may change parentAfterDrag, and OnEndDrag then reparents the icon to that
 * target.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemInventory : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    public item item;
    [HideInInspector] public Transform parentAfterDrag;
    public Image image;
    private InventoryManager inventoryManager = new InventoryManager();

    public void Set(item newItem, InventoryManager man)
    {
        this.inventoryManager = man;
        Debug.Log("Setting new item to this slot " + newItem.type, gameObject);
        item = newItem;
        image.sprite = newItem.image;
    }

    public void Clear()
    {
    }

    public void Drop()
    {
        inventoryManager.DropItem(item);

        // destroy item gameobject
        Destroy(gameObject);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // still being able to track item being dragged (doesn't break the point path)
        image.raycastTarget = false;
        parentAfterDrag = transform.parent;
        // Leaving the slot drops the slot's childCount to zero while dragging, which is the
        // condition InventorySlot.OnDrop checks.
        transform.SetParent(transform.parent.parent.parent.parent);
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
 
        // if item has not been successfully dragged into another slot (returns to the same slot - delete)
        Debug.Log("Dropping into " + parentAfterDrag.name, parentAfterDrag.gameObject);
        if (parentAfterDrag == transform.parent)
        {
            Destroy(gameObject);
        }
        image.raycastTarget = true;
        transform.SetParent(parentAfterDrag);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Non-usable items ignore clicks; a usable one is destroyed only when UseItem reports that
        // it applied the item, which it refuses at 100 health or more.
        if (!item.isUsable)
        {
            return;
        }
        if (inventoryManager.UseItem(item))
        {
            Destroy(gameObject);
        }
    }
}
