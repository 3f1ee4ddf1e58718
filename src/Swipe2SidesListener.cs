/*
 * Sorts swipes reported by SwipeBaseListener into two sides by their angle.
 */
using UnityEngine;
using UnityEngine.Events;

public class Swipe2SidesListener : SwipeBaseListener
{
    [Tooltip("for ignore perpendicular swipes")]
    public bool accurate;
    public UnityEvent side1Event;
    public UnityEvent side2Event;

    public override void OnSwipe(float angle)
    {
        // Accurate mode accepts only swipes within 45 degrees of 270 for side1 or of 90 for side2.
        // Other angles, such as 180, fire nothing.
        if (accurate)
        {
            if (angle > 225 && angle < 315)
            {
                side1Event.Invoke();
            }
            else if (angle > 45 && angle < 135)
            {
                side2Event.Invoke();
            }
        }
        else
        {
            // Otherwise the circle is split in half: 180 to 360 is side1 and anything below 180 is
            // side2.
            if (angle >= 180)
            {
                side1Event.Invoke();
            }
            else
            {
                side2Event.Invoke();
            }
        }
    }
}
