/*
 * Button that moves its id through 0, 1, 2, 3 and back to 0 on each press, then plays its sound
 * and invokes onAction. Id 0 hides the image and ids 1 to 3 show sprites[id-1].
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Button046 : Element, IPointerDownHandler {
	public int value;
	public Sprite[] sprites;

	[HideInInspector] public int id;
	public CallbackAction onAction;

	void Awake(){
		
	}

	void Next(){
		if (id == 3)
			id = 0;
		else
			id++;

		// Alpha changes only when id reaches 0 or 1, so ids 2 and 3 keep the full alpha set at 1.
		// For example, 3 wraps to 0 and hides the image, and 0 goes to 1, showing sprites[0].
		if (id == 0)
			image.SetAlpha(0f);
		else if (id == 1)
			image.SetAlpha (1f);

		if (id > 0) {
			image.sprite = sprites [id - 1];	
		}
	}

	public void OnPointerDown(PointerEventData eventData) {
		Next ();
		audio.Play ();
		onAction.Invoke ();
	}
}
