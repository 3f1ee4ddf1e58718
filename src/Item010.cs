/*
 * Makes an item draggable between Cell010 cells: dragging raises it above its siblings, and a drop
 * on it is forwarded to the item's own cell, which swaps the items.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Item010 : DragObject, IPointerDownHandler, IDropHandler
{
    [Header("Item")]
    public Cell010 cell;

    private void Awake()
    {
        onBeginDragEvent.AddListener(() => { transform.SetAsLastSibling(); });
        onEndDragEvent.AddListener(() =>
        {
            // When no drop started a move, no tween is running on the item, so it snaps back to
            // its own cell.
            if (DOTween.TweensByTarget(transform, true) == null || DOTween.TweensByTarget(transform, true).Count == 0)
            {
                cell.Push(this, true);
            }

            SFXManager.Inst.PlayGameSimpleHit();
        });
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SFXManager.Inst.PlayGameSimpleHit();
    }

    public void OnDrop(PointerEventData eventData)
    {
        cell.OnDrop(eventData);
    }
}
