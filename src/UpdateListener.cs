/*
 * Invokes onUpdate with a null event each frame, but only when it has listeners set in the
 * inspector. Listeners added at runtime don't trigger it on their own.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UpdateListener : MonoBehaviour
{
    [Space(5f)]
    public EventTrigger.TriggerEvent onUpdate = new EventTrigger.TriggerEvent();

    private void Update()
    {
        if (onUpdate.GetPersistentEventCount() > 0) onUpdate.Invoke(null);
    }
}
