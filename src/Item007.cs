/*
 * Draggable tile for Puzzle007. Starting a drag hides its cell's indicators and raises the tile
 * above its siblings. Ending a drag with no tween running snaps it back to its own cell. A drop
 * onto this tile is forwarded to its cell, which swaps the two tiles.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Item007 : DragObject, IPointerDownHandler, IDropHandler
{
    public int groupId;
    public Cell007 cell;

    private void Awake()
    {
        onBeginDragEvent.AddListener(() =>
        {
            cell.TemporallyDisableIndicator();
            this.transform.SetAsLastSibling();
        });

        onEndDragEvent.AddListener(() => 
        {
            // A drop that swapped this tile has already started a move tween on it, and that tween
            // makes this snap-back skip.
            if (DOTween.TweensByTarget(this.transform) == null || DOTween.TweensByTarget(this.transform).Count == 0)
            {
                this.cell.Push(this, true);
                SFXManager.Inst.PlayGameSimpleHit();
            }
        });
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        SFXManager.Inst.PlayGameSimpleHit();
    }

    public void OnDrop(PointerEventData eventData)
    {
        cell.OnDrop(eventData);
        SFXManager.Inst.PlayGameSimpleHit();
    }
}
