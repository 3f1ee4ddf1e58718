/*
 * Makes a touchable scene object collectable into the inventory held by the InventoryManager
 * singleton. A click first runs the inherited onTouch handling, then, while pickup is set, pushes
 * the item. Only a push the manager accepts changes the item's state and raises onPickup. Remove
 * and DeactivateInventorySlot hand this item to the manager, and the remaining On* methods raise
 * their events only when those events have persistent listeners.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class InventoryItem : Entity, IPointerClickHandler {
    public bool pickup = true;
    public bool removeOnPickup = true;
    public bool draggable = true;
    public bool disableTouchOnPickup = false;
    public bool multiplePickup = false;
    public bool keepRotation = false;
    public bool fromSceneRotation = false;
    public bool combinedItem = false;

    public bool soundOnPickup = true;
    public bool soundOnAction = true;
    
    // inventory settings
    [Tooltip("Size for set Scale (by Height) on pickup")]
    public float pickupTargetSize;
    [Tooltip("Set Rotation Before Start Animation")]
    public float inventoryStartRotation = 0.0f;
    [Tooltip("Change Rotation in InventorySlot")]
    public float inventoryRotation = 0.0f;
    [Tooltip("Set this for custom inventory slot image")]
    public float inventoryScale = 0.0f;
    public Sprite inventorySprite;
    public AudioClip customSound;
    public AudioSource customAudioSource;

    // events
    [Space(5)]
    public UnityEvent onPickup = new UnityEvent();
    public UnityEvent onAction = new UnityEvent();
    public UnityEvent onInventorySlotClick = new UnityEvent();
    public UnityEvent onInventorySlotActivate = new UnityEvent();
    public UnityEvent onInventorySlotDeactivate = new UnityEvent();
    
    // methods
    public void Pickup() {
        // A rejected push leaves every flag and the active state untouched, so the item can be
        // clicked again.
        if (GameObjectSingleton<InventoryManager>.Inst.Push(this)) {
            // With multiplePickup the flag stays true, and each later click pushes the item again.
            if (!multiplePickup) {
                pickup = false;
            }

            if (removeOnPickup) {
                gameObject.SetActive(false);
            }

            // Goes through the touchable setter, which also turns off raycasting on the graphic.
            if (disableTouchOnPickup) {
                touchable = false;
            }

            // Listeners run after the state changes above.
            OnPickup();
        }
    }

    public void Remove() {
        GameObjectSingleton<InventoryManager>.Inst.Remove(this);
    }
    
    public void DeactivateInventorySlot() {
        GameObjectSingleton<InventoryManager>.Inst.DeactivateSlot(this);
    }
    
    /// <summary>
    /// Hides Entity's handler. Because this class lists IPointerClickHandler again, clicks reach
    /// this version, and the base call keeps onTouch working.
    /// </summary>
    public new void OnPointerClick(PointerEventData eventData) {
        base.OnPointerClick(eventData);

        if (pickup) {
            Pickup();
        }
    }

    public void OnPickup() {
        if (onPickup.GetPersistentEventCount() > 0) {
            onPickup.Invoke();
        }
    }

    public void OnAction() {
        if (onAction.GetPersistentEventCount() > 0) {
            onAction.Invoke();
        }
    }
    
    public void OnInventorySlotClick() {
        if (onInventorySlotClick.GetPersistentEventCount() > 0) {
            onInventorySlotClick.Invoke();
        }
    }

    public void OnInventorySlotActivate() {
        if (onInventorySlotActivate.GetPersistentEventCount() > 0) {
            onInventorySlotActivate.Invoke();
        }
    }
    
    public void OnInventorySlotDeactivate() {
        if (onInventorySlotDeactivate.GetPersistentEventCount() > 0) {
            onInventorySlotDeactivate.Invoke();
        }
    }
}
