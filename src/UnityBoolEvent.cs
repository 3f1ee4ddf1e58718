/*
 * Concrete serializable UnityEvent<bool>, so events with a bool argument can be shown and wired in
 * the inspector.
 */
using UnityEngine.Events;

[System.Serializable]
public class UnityBoolEvent : UnityEvent<bool>
{
}
