/*
 * Combines several inventory items into one: each sub-item pickup calls OnPickupSubItem, which
 * drops one found item from a private tracking list, and once all subItems are in the
 * InventoryManager they are removed and adapter.item is picked up instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class CheckCombinedInventoryItem : ConditionBase
{
    public InventoryItem[] subItems;
    [Space(5)]
    public bool setPosToPickupItem = true;

    /// <summary>
    /// Lazy copy of subItems, created in Awake or on the first pickup; entries leave it once they
    /// are found in the inventory.
    /// </summary>
    private List<InventoryItem> pickupedSubItems;

    public void Awake()
    {
        if (pickupedSubItems == null)
        {
            pickupedSubItems = new List<InventoryItem>(subItems);
        }
    }

    public void OnPickupSubItem()
    {
        if (pickupedSubItems == null)
        {
            pickupedSubItems = new List<InventoryItem>(subItems);
        }

        // Set only when the last tracked entry goes: with A and B, one call drops A, and the next
        // call finds B alone and records it.
        InventoryItem removedItem = null;
        // Scans backwards and stops after one removal per call.
        for (int i = pickupedSubItems.Count - 1; i >= 0; i--)
        {
            if (GameObjectSingleton<InventoryManager>.Inst.ContainsItem(pickupedSubItems[i]))
            {
                if (pickupedSubItems.Count == 1)
                {
                    removedItem = pickupedSubItems[i];
                }

                pickupedSubItems.RemoveAt(i);
                break;
            }
        }

        if (IsTrueCondition())
        {
            RemoveOtherFromInventory();

            if (removedItem && setPosToPickupItem)
            {
                pos = removedItem.pos;
            }

            adapter.item.Pickup();
        }
    }

    private void RemoveOtherFromInventory()
    {
        foreach (var item in subItems)
        {
            if (GameObjectSingleton<InventoryManager>.Inst.ContainsItem(item))
            {
                GameObjectSingleton<InventoryManager>.Inst.Remove(item);
            }
        }
    }

    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        foreach (var subItem in subItems)
        {
            if (!GameObjectSingleton<InventoryManager>.Inst.ContainsItem(subItem))
            {
                isTrue = false;
                break;
            }
        }

        return isTrue;
    }
}
