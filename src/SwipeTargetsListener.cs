/*
 * Fires the event of the first listed angle whose shortest angular distance to the swipe is within
 * angleRange. For example, with range 30 and target 0, a swipe at 350 is 10 away and matches. If
 * nothing matches, nothing fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class SwipeTargetsListener : SwipeBaseListener
{
    [Tooltip("this value = FullRange / 2")]
    public float angleRange;
    public float[] angles;
    public UnityEvent[] events;

    public sealed override void OnSwipe(float angle)
    {
        for (int i = 0; i < angles.Length; ++i)
        {
            var delta = Mathf.Abs(Mathf.DeltaAngle(angle, angles[i]));

            if (delta <= angleRange)
            {
                // events needs at least as many entries as angles.
                events[i].Invoke();

                return;
            }
        }
    }
}
