/*
 * Reacts when a matching entity is applied to this element, either through the inventory's active
 * item on pointer down or click, or by dropping a dragged object on it. A match is targetEntity or
 * any entry in targetEntityArray. EntityAction can switch touch off, and for inventory items it
 * can remove the item, plays at most one sound and calls the item's OnAction before raising
 * onAction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class EntityListener : Element, IPointerDownHandler, IPointerClickHandler, IDropHandler
{
	public Entity targetEntity;
	public List<Entity> targetEntityArray;
	public bool onPointerClick = false;
	public bool removeInventoryItem = true;

	[Header("OnAction")]
	public bool disableTouch;

	[Space(5)]
	public UnityEvent onAction = new UnityEvent();

	
	public void EntityAction(Entity entity)
	{
		Log.log("[EntityListener] OnAction: {0} -> {1}", entity.name, this.name);

		// Touch is switched off only when disableTouch is set and the element has something
		// touchable.
		if (disableTouch && hasTouchableOrImage)
		{
			touchable = false;
		}

		if (entity.isItem)
		{
			InventoryItem item = (InventoryItem)entity;

			if (removeInventoryItem)
			{
				InventoryManager.Inst.Remove(item);
			}

			if (item.soundOnAction)
			{
				// Sound order: the item's custom clip first, then its own audio source, then the
				// default click.
				if (item.customSound)
				{
					SFXManager.Inst.PlayInventoryCustomSound(item.customSound);
				}
				else if (item.customAudioSource)
				{
					item.customAudioSource.Play();
				}
				else
				{
					SFXManager.Inst.PlayButton2Click();
				}
            }

			item.OnAction();
		}

		OnAction();
	}

	virtual internal void OnAction()
	{
		onAction.Invoke();
	}

	virtual internal void CheckForAction(Entity entity)
	{
		if (entity)
		{
			// targetEntityArray must not be null when entity differs from targetEntity, because
			// Contains is called on it.
			if (entity == targetEntity || targetEntityArray.Contains(entity))
			{
				EntityAction(entity);
			}
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		// onPointerClick selects whether pointer down or the full click runs the check, so only
		// one of the two does.
		if (!onPointerClick)
		{
			CheckForAction(InventoryManager.Inst.ActiveItem);
		}
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (onPointerClick)
		{
			CheckForAction(InventoryManager.Inst.ActiveItem);
		}
	}

	public void OnDrop(PointerEventData eventData)
	{
		GameObject dropped = eventData.pointerDrag;
		if (dropped)
		{
			Entity itemEntity;
			var slot = dropped.GetComponent<InventorySlot>();
			// A drop from an inventory slot uses the slot's item rather than an Entity on the
			// dragged object.
			if (slot)
			{
				itemEntity = slot.Item;
			}
			else
			{
				itemEntity = dropped.GetComponent<Entity>();
			}

			CheckForAction(itemEntity);
		}
	}
}
