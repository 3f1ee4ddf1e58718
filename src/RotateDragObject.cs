/*
 * Rotates this UI object about its pivot to follow the pointer while dragging. Without
 * clampRotation, the angle offset taken at press time is kept. With it, pointer motion is summed
 * in degrees and clamped to rotateBounds, so the object cannot wrap past the limits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RotateDragObject : DragObject
{
    public bool clampRotation;
    public Vector2 rotateBounds;
    
    private float currentRotationAnle;
    private float dragRotationAnleTmp;
    private float beginDragRotation;

    public override void OnInitializePotentialDrag(PointerEventData eventData)
    {
        if (dragging)
        {
            return;
        }
        base.OnInitializePotentialDrag(eventData);

        Vector3 worldPoint;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle((this.transform.parent as RectTransform), eventData.position, eventData.pressEventCamera, out worldPoint))
        {
            worldPoint -= this.transform.position;
            float curRot = this.transform.localRotation.eulerAngles.z;
            // LookRotation about the forward axis turns the up vector toward the pointer, so its z
            // angle is the pointer's direction around the object.
            beginDragRotation = Quaternion.LookRotation(Vector3.forward, worldPoint).eulerAngles.z;

            if (!clampRotation)
            {
                // Example: a pointer at 90 while the object sits at 30 stores 60. OnDrag subtracts
                // this, so the object keeps its offset instead of snapping to the pointer.
                beginDragRotation -= curRot;
            }
            else
            {
                // Zero doubles as "not yet set", so the object's rotation is adopted on the first
                // press, or whenever the summed angle is exactly 0.
                if (currentRotationAnle == 0)
                {
                    currentRotationAnle = curRot;
                }

                dragRotationAnleTmp = beginDragRotation;
            }
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (dragging)
        {
            return;
        }
        base.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (!dragging)
        {
            return;
        }

        Vector3 worldPoint;
        if (RectTransformUtility.ScreenPointToWorldPointInRectangle((this.transform.parent as RectTransform), eventData.position, eventData.pressEventCamera, out worldPoint))
        {
            worldPoint -= this.transform.position;
            Quaternion targetRotation = Quaternion.LookRotation(Vector3.forward, worldPoint);
            Vector3 euler = targetRotation.eulerAngles;

            if (!clampRotation)
            {
                euler.z -= beginDragRotation;
            }
            else
            {
                // DeltaAngle returns the shortest signed step, so moving from 359 to 1 adds 2
                // rather than -358. Summing these steps lets currentRotationAnle go outside 0 to
                // 360 before the clamp, for example with bounds of (-90, 90).
                float deltaRot = Mathf.DeltaAngle(dragRotationAnleTmp, euler.z);
                dragRotationAnleTmp += deltaRot;
                currentRotationAnle += deltaRot;
                currentRotationAnle = Mathf.Clamp(currentRotationAnle, rotateBounds.x, rotateBounds.y);
                euler.z = currentRotationAnle;
            }
            targetRotation.eulerAngles = euler;

            this.transform.localRotation = targetRotation;
        }

        onDragEvent.Invoke();
    }
}
