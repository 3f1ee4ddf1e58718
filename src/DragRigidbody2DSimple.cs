/*
 * Drives a UI element's Rigidbody2D toward the pointer with forces while it is dragged. On press,
 * the grab point is stored in the element's own space and turned by its z angle. Each drag event
 * stores the pointer in the parent's space. FixedUpdate then pushes the body so that grab point
 * moves toward that stored pointer position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[RequireComponent(typeof(Rigidbody2D))]
public class DragRigidbody2DSimple : DragBase, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public float forceMultiplier = 1;
	public float maxForceLimit = 100;
	public bool ignoreRotating = false;
	
	[Space(5)]
	public UnityEvent onBeginDragEvent = new UnityEvent();
	public UnityEvent onEndDragEvent = new UnityEvent();

	internal Rigidbody2D rigidbody;
	Vector2 targetForce;
	Vector2 pointerPos;
	Vector2 internalOffset;

	internal virtual void Awake ()
	{
		// RequireComponent keeps a Rigidbody2D on the object, so this cached lookup finds one;
		// subclasses that override Awake must still set it.
		rigidbody = GetComponent<Rigidbody2D>();
	}

	public override void BreakDragging ()
	{
		// Stops the FixedUpdate forces without raising onEndDragEvent.
		dragging = false;
	}

	public void SetKinematic (bool value)
	{
		rigidbody.isKinematic = value;
	}

	public void OnInitializePotentialDrag (PointerEventData eventData)
	{
		// Get current shape position
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, eventData.position, eventData.pressEventCamera, out internalOffset);
		// Get shape angle
		var angle = Quaternion.AngleAxis((transform as RectTransform).localRotation.eulerAngles.z, Vector3.forward);
		// Calculate internal offset
		internalOffset = angle * internalOffset;
	}

	public void OnBeginDrag (PointerEventData eventData)
	{
		dragging = true;
		onBeginDragEvent.Invoke();
	}

	public void OnDrag (PointerEventData eventData)
	{
		// Only refreshed on drag events, so a pointer held still keeps pulling toward its last
		// position.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent as RectTransform, eventData.position, eventData.pressEventCamera, out pointerPos);
	}

	public void OnEndDrag (PointerEventData eventData)
	{
		dragging = false;
		onEndDragEvent.Invoke();
	}

	public void FixedUpdate ()
	{
		if (dragging)
		{
			// Example: pointer (100,50), anchored (80,40), offset (5,0) gives (15,10); multiplier
			// 2 gives (30,20).
			targetForce = pointerPos - ((transform as RectTransform).anchoredPosition + internalOffset);
			targetForce *= forceMultiplier;

			// The clamp is per axis, so a diagonal force can reach about 1.41 times maxForceLimit.
			targetForce.x = Mathf.Clamp(targetForce.x, -maxForceLimit, maxForceLimit);
			targetForce.y = Mathf.Clamp(targetForce.y, -maxForceLimit, maxForceLimit);

			// Ignore rotating
			if (ignoreRotating)
				targetForce = Quaternion.AngleAxis(-transform.eulerAngles.z, Vector3.forward) * targetForce;
			
			rigidbody.AddForce(targetForce);
		}
	}
}
