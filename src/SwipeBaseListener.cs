/*
 * Detects one swipe per drag. Once the pointer has moved more than the threshold from its press
 * point, either during the drag or at its end, it computes the swipe angle, optionally adds the
 * object's rotation, and passes the angle to OnSwipe. BreakDragging cancels the current drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class SwipeBaseListener : DragBase, IBeginDragHandler, IDragHandler, IEndDragHandler, IDragBreakDragging
{
    /// <summary>
    /// Read once in Start, so changes made after Start don't take effect.
    /// </summary>
    [Tooltip("-1 for set default value: 30")]
    public int swipeThreshold = -1;
    public bool ignoreObjectRotate;

    private int threshold = 30;
    private bool isSwiped;

    private void Start()
    {
        if (swipeThreshold != -1) threshold = swipeThreshold;
    }

    public abstract void OnSwipe(float angle);

    public override void BreakDragging()
    {
        dragging = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // A new begin is ignored while a drag is already in progress.
        if (dragging) return;

        dragging = true;
        isSwiped = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!dragging || isSwiped) return;

        if (IsThresholdOvercome(eventData))
        {
            SwipeAction(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging || isSwiped) return;

        if (IsThresholdOvercome(eventData))
        {
            SwipeAction(eventData);
        }
    }

    private bool IsThresholdOvercome(PointerEventData eventData)
    {
        // Distance is in screen pixels. With threshold 30, a move of exactly 30 is not a swipe.
        return Vector2.Distance(eventData.pressPosition, eventData.position) > threshold;
    }

    private void SwipeAction(PointerEventData eventData)
    {
        float angle = eventData.pressPosition.Get360AngleFromRelative(eventData.position);

        if (!ignoreObjectRotate)
        {
            // Adds the rotation from the base class to align the angle with the object. For
            // example, 350 plus 20 wraps to 10.
            angle += rotation;
        
            if (angle < 0)
            {
                angle += 360;
            }
            else if (angle >= 360)
            {
                angle -= 360;
            }
        }

        // Ending dragging here keeps later OnDrag and OnEndDrag calls of this drag from firing
        // again.
        dragging = false;
        isSwiped = false;

        OnSwipe(angle);
    }
}
