/*
 * Lets a UI element be dragged inside its parent through the EventSystem's drag callbacks.
 * OnInitializePotentialDrag records where the pointer grabbed the element, OnBeginDrag makes it
 * untouchable and starts dragging, OnDrag moves it so the grab point stays under the pointer, and
 * OnEndDrag hands it to any drop handler under it and restores touchability. While dragging with a
 * non-zero dragOffset, LateUpdate eases the grab point towards that offset.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using System.Collections.Generic;

[RequireComponent(typeof(Touchable))]
public class DragObject : DragBase, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public bool useDragThreshold;
    public Vector2 dragOffset;
    public Norvaren.Bounds bounds;

    [Space(5)]
    public UnityEvent onBeginDragEvent = new UnityEvent();
    public UnityEvent onDragEvent = new UnityEvent();
    public UnityEvent onEndDragEvent = new UnityEvent();

    protected bool backupTouchable = false;

    private List<RaycastResult> raycastResults = new List<RaycastResult>(10);
    private Vector2 offset;
    private Vector2 internalOffset;
    private float dragOffsetPercent = 1;
    private Vector2 lastDragTouchPos;

    private PointerEventData lastEventData;

    public bool UseDragThreshold
    {
        set { useDragThreshold = value; }
        get { return useDragThreshold; }
    }

    /// <summary>
    /// Ends the drag without the drop check or end event; touchability comes back only if it was on
    /// when the drag began or SetBackupTouchable set it.
    /// </summary>
    public override void BreakDragging()
    {
        dragging = false;
        if (!touchable && backupTouchable)
        {
            touchable = backupTouchable;
        }
    }

    public void SetBackupTouchable(bool value)
    {
        backupTouchable = value;
    }

    protected Vector2 GetTargetPosition(PointerEventData eventData)
    {
        Vector2 localPoint;
        // The parent has to be a RectTransform; a pointer ray that misses its plane yields the
        // parent's origin.
        var rectTransform = (RectTransform)transform.parent;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out localPoint))
        {
            return localPoint;
        }

        return Vector2.zero;
    }

    protected void SetDraggedPosition(Vector2 targetPos)
    {
        // Subtracting the offset keeps the grabbed point under the pointer; bounds then clamps the
        // result before it is assigned.
        targetPos -= offset;
        if (bounds)
        {
            targetPos = bounds.ClampPos(targetPos, false);
        }
        pos = targetPos;
    }
    
    public void ForceUpdateOffset()
    {
        // Reuses the last pointer event, so one has to have arrived first.
        UpdateOffset(lastEventData);
    }

    void UpdateOffset(PointerEventData eventData)
    {
        // The grab point in the element's own space is turned by its z rotation into the parent's
        // axes.
        RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)transform, eventData.position, eventData.pressEventCamera, out internalOffset);
        var angle = Quaternion.AngleAxis(transform.localRotation.eulerAngles.z, Vector3.forward);
        internalOffset = angle * internalOffset;

        // With no dragOffset the grab point is kept for the whole drag; otherwise LateUpdate
        // blends from the grab point to dragOffset.
        if (dragOffset == Vector2.zero)
        {
            dragOffsetPercent = 1;
            offset = internalOffset;
        }
        else
        {
            dragOffsetPercent = 0;
            offset = Vector2.zero;
        }
    }

    void CheckForDropObjectAction(PointerEventData eventData)
    {
        lastEventData = eventData;
        var position = eventData.position;
        // The drop is tested at the element's own screen point rather than the pointer's, and the
        // pointer position is put back afterwards; only the first raycast hit is asked for an
        // IDropObjectHandler.
        var screenPosition = RectTransformUtility.WorldToScreenPoint(eventData.enterEventCamera, worldPos);
        eventData.position = screenPosition;
        EventSystem.current.RaycastAll(eventData, raycastResults);
        if (raycastResults.Count > 0)
        {
            var target = raycastResults[0];
            var handler = target.gameObject.GetComponent<IDropObjectHandler>();
            if (handler != null)
            {
                handler.OnDropObject(eventData);
            }
        }
        eventData.position = position;
    }

    public virtual void OnInitializePotentialDrag(PointerEventData eventData)
    {
        // A second pointer cannot restart a drag already in progress.
        if (dragging)
        {
            return;
        }

        lastEventData = eventData;
        
        eventData.useDragThreshold = useDragThreshold;
        UpdateOffset(eventData);
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (dragging)
        {
            return;
        }

        lastEventData = eventData;

        // Remembered so that OnEndDrag or BreakDragging can turn touchability back on.
        backupTouchable = touchable; 
        if (touchable)
        {
            touchable = false;
        }

        dragging = true;
        onBeginDragEvent.Invoke();
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        if (!dragging)
        {
            return;
        }

        lastEventData = eventData;
        
        var touchPos = GetTargetPosition(eventData);
        SetDraggedPosition(touchPos);
        lastDragTouchPos = touchPos;

        onDragEvent.Invoke();
    }

    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (!dragging)
        {
            return;
        }

        lastEventData = eventData;

        CheckForDropObjectAction(eventData);
        onEndDragEvent.Invoke();

        dragging = false;
        if (!touchable && backupTouchable)
        {
            touchable = backupTouchable;
        }
    }

    internal void LateUpdate()
    {
        if (dragging && dragOffsetPercent < 1)
        {
            // Raising the percent by 5 per second takes 0.2 s; at the end offset is -dragOffset,
            // so the element sits at the pointer plus dragOffset, 50 units above it for (0, 50).
            // Reapplying the last touch point moves it even while the pointer stays still.
            dragOffsetPercent += Time.deltaTime * 5f;
            if (dragOffsetPercent > 1)
            {
                dragOffsetPercent = 1;
            }

            var percent = Interpolation.sine.Apply(dragOffsetPercent);
            offset = internalOffset * (1 - percent) - dragOffset * percent;

            SetDraggedPosition(lastDragTouchPos);
        }
    }
}
