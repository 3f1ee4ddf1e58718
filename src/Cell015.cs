using UnityEngine;

/// <summary>
/// A cell of a Shaft015 that holds one item; cells shared by two shafts hold the same item for
/// both.
/// </summary>
public class Cell015 : Element
{
    public Item015 item;
}
