using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

/*
This defines a class called DragRigidbody2D which may be attached as component to a Rigidbody2D.
By pressing with the mouse on the rigidbody-gameobject and dragging the cursor, the rigidbody will be moved in physically correct way.
The class creates an invisible drag-element, that is moved by the mouse dragging.
The attached rigidbody will follow with a spring_joint.
Both rigidbody and dragged object must have 2D Colliders attached. If you want them to pass through each other, change the layers properly i.e. don't interact with each other.
*/
public class DragRigidbody2D : DragBase
{
	//the attached rigidbody
	private Rigidbody2D rigidbody;
	//a helper object, that will be moved under mouse-control
	private GameObject handleObject;
	//handleObject's Element component
	private Element handleEntity;
	//the corresponding DragObject that belongs to this handle_object
	[HideInInspector]
	public DragObject handle;
	//the spring_joint
	private SpringJoint2D springJoint;
	//called on awake of the object
	void Awake()
	{
		// Must run first, because createDragObject hands this rigidbody to the joint.
		InitRigidBody();
		createDragObject();
	}

	public override void BreakDragging()
	{
		
	}

	//get the attached rigidbody and save it as member
	public void InitRigidBody()
	{
		rigidbody = GetComponent<Rigidbody2D>();
	}

	//then add a spring-joint that connects the rigidbody with the invisible image.
	//create the invisible image, make it a child of this object, so it will be moved with the rigidbody
	void createDragObject()
	{
		handleObject = new GameObject(name + "_dragger", typeof(RectTransform));
		handleObject.transform.SetParent(transform, false);
		handleObject.transform.SetSiblingIndex(transform.GetSiblingIndex() + 1);
		handleEntity = handleObject.AddComponent<Element>();
		handleEntity.rect.sizeDelta = rect.sizeDelta;
		handleEntity.rect.anchoredPosition = Vector2.zero;
		Image image = handleObject.AddComponent<Image>();
		// Alpha 0 hides the handle, but the Image still receives pointer events.
		image.SetAlpha(0);
		handle = handleObject.AddComponent<DragObject>();
		handle.useDragThreshold = false;
		handle.onBeginDragEvent.AddListener(onHandleBeginDrag);
		handle.onEndDragEvent.AddListener(onHandleEndDrag);
		//add rigidbody
		var att = handleObject.AddComponent<Rigidbody2D>();
		// Kinematic, so the spring moves only the connected body and never pulls the handle away
		// from the pointer.
		att.isKinematic = true;
		//add spring joint, that connects the handle_object with this object
		springJoint = handleObject.AddComponent<SpringJoint2D>();
		springJoint.anchor = Vector2.zero;
		// A damping ratio of 1 settles without overshoot. At 2 Hz with zero rest distance, the
		// body is pulled onto the handle's anchor.
		springJoint.dampingRatio = 1f;
		springJoint.frequency = 2f;
		springJoint.distance = 0f;
		// Off, so the zero distance above is kept instead of being measured from current
		// positions.
		springJoint.autoConfigureDistance = false;
		springJoint.connectedBody = rigidbody;

		handle.adapter = handle.gameObject.AddComponent<S2DAdapter>();
		handle.adapter.image = image;
		handle.adapter.graphic = image;

		// The joint stays detached until a drag begins, so the body moves under physics alone
		// while idle.
		springJoint.connectedBody = null;
	}

	//this is called, when the handle object is dragged by mouse
	public void onHandleBeginDrag()
	{
		//activate connection between handle_attribute and rigidbody
		springJoint.connectedBody = rigidbody;
		//detach handle_object from this object, so it is moved by the mouse only
		handleObject.transform.SetParent(transform.parent, true);
		// The handle now shares this object's parent, so copying anchoredPosition places it over
		// the body.
		handleEntity.rect.anchoredPosition = rect.anchoredPosition;
		//by changing position of the handle, the dragging origin differs. force drag_object to recognise the new origin by recalculating the mouse-position offset to this object
		handle.ForceUpdateOffset();
		//now the connected blocks will be moved by user-dragging
	}

	//this is called, when the handle object stops draging by mouse
	public void onHandleEndDrag()
	{
		//deactivate connection between attribute and rigidbody
		springJoint.connectedBody = null;
		//make handle_object a child of this object again, so it is moved with the rigidbody
		handleObject.transform.SetParent(transform, true);
		// Recentre on the body for the next drag.
		handleEntity.rect.anchoredPosition = Vector2.zero;
		//now the connected blocks will be moved by physical interaction
	}
}
