/*
 * Moves a token across Cell016 cells by swipe. Awake makes eight directions 45 degrees apart,
 * whose index picks the neighbour in the current cell's nearCells. TryPush moves the token to that
 * neighbour if one exists, and after the slide the direction index is reported to onPushedAction.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class Item016 : SwipeTargetsListener, IPointerDownHandler
{
    public Cell016 cell;
    public CallbackIntAction onPushedAction;
    
    public AudioClip swipeSound;
    
    private void Awake()
    {
        float angleRangeFull = 45;
        // angleRange is set to half of the 45-degree spacing between the eight direction centres.
        angleRange = angleRangeFull / 2;
        
        int dirCount = 8;
        angles = new float[dirCount];
        events = new UnityEngine.Events.UnityEvent[dirCount];
        for (int i = 0; i < dirCount; i++)
        {
            angles[i] = i * angleRangeFull;
            events[i] = new UnityEngine.Events.UnityEvent();

            var j = i;
            events[i].AddListener(() =>
            {
                TryPush(j);
            });
        }

        pos = cell.pos;
    }

    private void TryPush(int direction)
    {
        var nearCell = cell.nearCells[direction];
        // A null entry means there is no neighbour in that direction, so the swipe is ignored and
        // nothing is reported.
        if (!nearCell)
        {
            return;
        }
        
        cell = nearCell;

        // cell is switched before the slide, and touchable stays off until the slide ends.
        touchable = false;
        transform.DOLocalMove(cell.pos, 0.3f)
            .SetEase(Ease.OutSine)
            .OnComplete(() =>
            {
                touchable = true;
                onPushedAction(direction);
            });

        SFXManager.Inst.PlayCustomSound(swipeSound);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SFXManager.Inst.PlayGameSimpleHit();
    }
}
