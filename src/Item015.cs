using UnityEngine;

/// <summary>
/// An item moved between cells by the shafts. Puzzle015 is solved when every checking cell holds
/// an item with id 1.
/// </summary>
public class Item015 : Element
{
    public int id;

    private Transform defaultParent;

    /// <summary>
    /// Remembers the current parent and moves under the given one, keeping the world position, so
    /// the item turns with a spinning shaft.
    /// </summary>
    public void SetParent(Transform parent)
    {
        defaultParent = transform.parent;
        transform.SetParent(parent);
    }

    /// <summary>
    /// Moves back under the parent remembered by SetParent, keeping the world position.
    /// </summary>
    public void ResetParent()
    {
        transform.SetParent(defaultParent);
    }
}
