/*
 * Places picked-up items into the inventory panel's slots and answers which slot holds an item and
 * which is active. Slots are read from the GUI's inventory controller on every access and scanned
 * in list order, so "first free" and "first active" mean the lowest index. A slot counts as active
 * only while it also holds an item.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class InventoryManager : GameObjectSingleton<InventoryManager> {
    
    /// <summary>
    /// Resolved through GUIManager on each use, so this manager keeps no slot state of its own.
    /// </summary>
    private InventoryController controller { get => GUIManager.Inst.controller.gameScene.guiPanel.inventoryController; }
    private List<InventorySlot> slots { get => controller.slots; }

    public void Reset() {
        for (int i = 0; i < slots.Count; i++) {
            slots[i].Reset();
        }
    }
    
    /// <summary>
    /// An item already held that does not allow multiple pickup is removed first, which frees a
    /// slot. That case therefore always succeeds, and the item moves to the first free slot. An
    /// item allowing multiple pickup takes another slot. The method returns false only when every
    /// slot is occupied.
    /// </summary>
    public bool Push(InventoryItem item) {
        if (ContainsItem(item)) {
            if (!item.multiplePickup) {
                Remove(item);
            }
        }

        bool isPushed = false;
        var slot = FreeSlot;
        if (slot != null) {
            slot.PushItem(item);
            if (item.soundOnPickup)
                SFXManager.Inst.PlayInventoryPickup();
            isPushed = true;
        }

        return isPushed;
    }
    
    /// <summary>
    /// Clears only the first occupied slot that holds the item.
    /// </summary>
    public bool Remove(InventoryItem item) {
        for (int i = 0; i < slots.Count; i++) {
            var slot = slots[i];
            if (!slot.IsFree && slot.Item == item) {
                slot.Reset();
                return true;
            }
        }
        return false;
    }
    
    public bool RemoveActiveItem() {
        var slot = ActiveSlot;
        if (slot && !slot.IsFree) {
            slot.Reset();
            return true;
        }

        return false;
    }

    public bool IsActiveItemEquals(InventoryItem item) {
        var activeItem = ActiveItem;
        if (activeItem && activeItem == item) {
            return true;
        }

        return false;
    }
    
    public bool ContainsItem(InventoryItem item) {
        var slot = GetItemSlot(item);
        return slot != null;
    }
    
    /// <summary>
    /// Unlike Remove, this does not skip free slots, so a match depends on Item alone.
    /// </summary>
    public InventorySlot GetItemSlot(InventoryItem item) {
        for (int i = 0; i < slots.Count; i++) {
            var slot = slots[i];
            if (slot.Item == item) {
                return slot;
            }
        }

        return null;
    }

    public void DeactivateActiveSlot() {
        if (ActiveSlot) {
            ActiveSlot.Deactivate();
        }
    }

    public void DeactivateSlot(InventoryItem item) {
        var slot = GetItemSlot(item);
        if (slot) {
            slot.Deactivate();
        }
    }

    public void DeactivateSlots() {
        for (int i = 0; i < slots.Count; i++) {
            var slot = slots[i];
            if (slot.IsActive) {
                slot.Deactivate();
            }
        }
    }

    public InventoryItem ActiveItem {
        get {
            var slot = ActiveSlot;
            if (!slot) {
                return null;
            }

            return slot.Item;
        }
    }
    
    /// <summary>
    /// Returns the first slot that is both occupied and active; an active but empty slot is
    /// ignored.
    /// </summary>
    public InventorySlot ActiveSlot {
        get {
            for (int i = 0; i < slots.Count; i++) {
                var slot = slots[i];
                if (!slot.IsFree && slot.IsActive) {
                    return slot;
                }
            }
            return null;
        }
    }
    
    public InventorySlot FreeSlot {
        get {
            for (int i = 0; i < slots.Count; i++) {
                var slot = slots[i];
                if (slot.IsFree) {
                    return slot;
                }
            }

            return null;
        }
    }
    
    public bool IsFull {
        get {
            return FreeSlot == null;
        }
    }

    /// <summary>
    /// Builds a push tween on the first slot and kills it at once without completing it, so nothing
    /// animates. At least one slot must exist.
    /// </summary>
    public void CacheInventorySlotPickupTween() {
        slots[0].CreatePushTween(0, 0, Vector3.zero,0, 0).Pause().Kill(false);
    }
}
