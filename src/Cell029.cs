using UnityEngine;

/// <summary>
/// A cell of a Shaft029 that holds one item; common cells are shared by both shafts.
/// </summary>
public class Cell029 : Element
{
    public Item029 item;
}
