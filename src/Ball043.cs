/*
 * Ball whose physics runs only while the player drags it. For that time its ring stops any drag of
 * its own and cannot be touched.
 */
using UnityEngine;

public class Ball043 : DragRigidbody2DSimple {

	public Ring043 ring;

	internal override void Awake(){
		base.Awake ();
		onBeginDragEvent.AddListener (() => {
			EnablePhysic();
			ring.BreakDragging();
			ring.touchable = false;
		});

		onEndDragEvent.AddListener(() => {
			DisablePhysic();
			ring.touchable = true;
		});
	}

	public void EnablePhysic(){
		rigidbody.simulated = true;
	}

	public void DisablePhysic(){
		rigidbody.simulated = false;
	}
}
