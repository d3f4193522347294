/*
 * Releasing a dragged inventory icon over this area calls that icon's Drop, which takes it out of
 * the inventory.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventoryDropper : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        eventData.pointerDrag.GetComponent<ItemInventory>().Drop();
    }
}
