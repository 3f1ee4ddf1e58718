/// <summary>
/// Marker type for pieces held by Cell037 cells, adding nothing to Element.
/// </summary>
public class Item037 : Element
{
}
