/*
 * A slot accepts a dragged icon only when it has no child, by pointing the icon's parentAfterDrag
 * here; Clear forwards to the held item if there is one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InventorySlot : MonoBehaviour, IDropHandler
{
    public void OnDrop(PointerEventData eventData)
    {
        if(transform.childCount == 0)
        {
            eventData.pointerDrag.GetComponent<ItemInventory>().parentAfterDrag = transform;
        }
    }

    public void Clear()
    {
        GetComponentInChildren<ItemInventory>()?.Clear();
    }
}
