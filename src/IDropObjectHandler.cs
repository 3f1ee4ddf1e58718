using UnityEngine.EventSystems;

/// <summary>
/// Receives a DragObject dropped on its object.
/// </summary>
public interface IDropObjectHandler
{
    void OnDropObject(PointerEventData eventData);
}
