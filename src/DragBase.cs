/*
 * Base for draggables that ends any drag when the application is paused, through the subclass's
 * BreakDragging.
 */
using UnityEngine;

public abstract class DragBase : Element, IDragBreakDragging
{
    protected bool dragging;

    public abstract void BreakDragging();
          
    public void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            BreakDragging();
        }
    }
}
