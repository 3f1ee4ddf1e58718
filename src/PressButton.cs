/*
 * Turns raw pointer callbacks into hold-style events. onDown fires when a press starts or when the
 * held pointer comes back over the button. onUp fires on release over the button or when the
 * pointer is dragged off. onPress fires every frame while the pointer is held over it. The flag
 * pressed tracks the hold and over tracks whether the pointer is inside, so down and up events
 * alternate.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class PressButton : Touchable, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    [Space(5f)] 
    public EventTrigger.TriggerEvent onDown = new EventTrigger.TriggerEvent();

    [Space(5f)] 
    public EventTrigger.TriggerEvent onUp = new EventTrigger.TriggerEvent();

    [Space(5f)] 
    public EventTrigger.TriggerEvent onPress = new EventTrigger.TriggerEvent();

    private bool pressed;
    private bool over;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!pressed)
        {
            pressed = true;
            over = true;
            onDown.Invoke(null);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (pressed)
        {
            pressed = false;
            // A pointer that has left the button already fired onUp on exit.
            if (over)
            {
                onUp.Invoke(null);
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Only a pointer that is still held and coming back inside counts.
        if (pressed && !over)
        {
            over = true;
            onDown.Invoke(null);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (pressed && over)
        {
            over = false;
            onUp.Invoke(null);
        }
    }

    public void Update()
    {
        // Only inspector-assigned (persistent) listeners are counted, so listeners added only from
        // code never make onPress fire.
        if (pressed && over && onPress.GetPersistentEventCount() > 0)
        {
            onPress.Invoke(null);
        }
    }
}
