/*
 * Fires a UnityEvent either at once or after actionDelay, and forwards calls to other Events
 * components stored by id in a serialized dictionary.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class Events : MonoBehaviour
{
	[Space(5)]
	public UnityEvent events = new UnityEvent();

	[SerializeField]
	[HideInInspector]
	public EventsDictionary eventsComponents = new EventsDictionary();

	public string id;
	public float actionDelay;

	[Serializable]
	public class EventsDictionary : SerializableDictionary<string, Events> { }

	public void ActionAll() {

		foreach (Events group in eventsComponents.Values) {
			group.Action();
		}
	}

	public void ActionById(string id) {

		// With exactly one entry, only this component's own id is checked, and its own Action runs
		// instead of the stored entry's.
		if(eventsComponents.Count == 1) {
			if (this.id == id) {
				Action();
			}
		} else {
			// An unknown id only logs an error; nothing fires.
			if (!eventsComponents.ContainsKey(id)) {
				Debug.LogError(string.Format("[Events] key '{0}' is does't exists! \n Events count: {1}", id, eventsComponents.Count));
			} else {
				eventsComponents[id].Action();
			}
		}
	}

	/// <summary>
	/// Both delayed variants skip actionDelay and schedule OnAction directly.
	/// </summary>
	public void ActionDelayed(float delay) {
		Invoke(nameof(OnAction), delay);
	}

	public void DelayedAction(float delay) {
		Invoke(nameof(OnAction), delay);
	}

	[ContextMenu("Action")]
	public void Action()
	{
		if (actionDelay > 0f)
			Invoke(nameof(OnAction), actionDelay);
		else
			OnAction();
	}

	[ContextMenu("OnAction")]
	public void OnAction()
	{
		events.Invoke();
	}
}
