/*
 * Plays the GUI click sound as soon as the pointer goes down on the object, before any release or
 * click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

// SFX click sound for any button
public class GUISoundButton : MonoBehaviour, IPointerDownHandler {

	#region Interface IPointerDownHandler implementation
	public void OnPointerDown(PointerEventData eventData) {
		SFXManager.Inst.PlayGUIClick ();
	}
    #endregion
}
