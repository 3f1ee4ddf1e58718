/*
 * Draggable piece for Cell009 slots. A drag raises it above its siblings. When the drag ends with
 * no tween on it, the piece returns to its current cell. PushToStartCell sends it back to
 * startCell at the slow speed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Item009 : DragObject, IPointerDownHandler
{
    [Header("Item Values")]
    public Cell009 startCell;
    public Cell009 cell;

    private void Awake()
    {
        onBeginDragEvent.AddListener(() =>
        {
            this.transform.SetAsLastSibling();
        });

        onEndDragEvent.AddListener(() => 
        {
            // A successful drop onto an empty slot has already started a move tween, which skips
            // this return. The hit sound plays on every drag end either way.
            if (DOTween.TweensByTarget(this.transform) == null || DOTween.TweensByTarget(this.transform).Count == 0)
            {
                this.cell.Push(this, true);
            }
            SFXManager.Inst.PlayGameSimpleHit();
        });
    }

    public void PushToStartCell()
    {
        startCell.Push(this, false);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SFXManager.Inst.PlayGameSimpleHit();
    }
}
