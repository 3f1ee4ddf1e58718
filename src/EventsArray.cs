/*
 * Calls OnAction on each entry of eventsArray in list order, either at once or after a delay in
 * seconds.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class EventsArray : MonoBehaviour
{
	public List<Events> eventsArray;

	public void OnAction()
	{
		foreach(Events events in eventsArray)
		{
			events.OnAction();
		}
	}

	public void DelayedAction(float delay)
	{
		Invoke("OnAction", delay);
	}
}
