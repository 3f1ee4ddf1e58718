/// <summary>
/// A draggable that can be made to drop what it is dragging.
/// </summary>
public interface IDragBreakDragging
{
    void BreakDragging();
}
