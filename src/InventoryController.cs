/*
 * Holds inventory slots and, on Awake, has the InventoryManager singleton cache its slot pickup
 * tween.
 */
using System.Collections.Generic;
using UnityEngine;

public class InventoryController : MonoBehaviour {
    public List<InventorySlot> slots;
    public void Awake()
    {
        GameObjectSingleton<InventoryManager>.Inst.CacheInventorySlotPickupTween();
    }
}
