/*
 * Turns pointer input on an Image into a single onTouch event. It fires on pointer down by
 * default, or on a completed click when onClick is set, and DisableTouchEvents silences both paths
 * until EnableTouchEvents is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

[RequireComponent(typeof(Image))]
public class Entity : Touchable, IPointerDownHandler, IPointerClickHandler {
    
    // events
    public UnityEvent onTouch = new UnityEvent();
    
    // private
    [Space(5)]
    [SerializeField, FormerlySerializedAs("ignoreEvents")]
    private bool ignoreTouchEvents = false;
    [Tooltip("Action on click instead on touch")]
    public bool onClick = false;
    
    // methods
    public void EnableTouchEvents() {
        ignoreTouchEvents = false;
    }

    public void DisableTouchEvents() {
        ignoreTouchEvents = true;
    }

    public void OnPointerDown(PointerEventData eventData) {
        // Only persistent listeners assigned in the Inspector are counted, so an event whose only
        // subscribers were added at runtime with AddListener is never invoked.
        if (!ignoreTouchEvents && !onClick && onTouch.GetPersistentEventCount() > 0) {
            onTouch.Invoke();
        }
    }
    
    public void OnPointerClick(PointerEventData eventData) {
        if (!ignoreTouchEvents && onClick && onTouch.GetPersistentEventCount() > 0) {
            onTouch.Invoke();
        }
    }
}
