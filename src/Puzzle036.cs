/// <summary>
/// Moves two Item036 pieces in one direction and is solved when both rest on their finish cells;
/// after the first true result, later checks return false.
/// </summary>
public class Puzzle036 : ConditionBase
{
	public Cell036[] cells;

	public Item036[] items;

	public Element buttonsGroup;

	private bool isComplete;

	private void Awake()
	{
		items[0].OnItemMoved = CheckCondition;
		items[1].OnItemMoved = CheckCondition;
	}

	public void Move(int direction)
	{
		// If one piece is heading into the other's cell, the leading piece moves first so that
		// cell is freed.
		if (items[0].GetCellFromDirection(direction) == items[1].cell)
		{
			items[1].Move(direction);
			items[0].Move(direction);
		}
		else if (items[1].GetCellFromDirection(direction) == items[0].cell)
		{
			items[0].Move(direction);
			items[1].Move(direction);
		}
		else
		{
			items[0].Move(direction);
			items[1].Move(direction);
		}
	}

	public override bool IsTrueCondition()
	{
		if (isComplete)
		{
			return false;
		}
		isComplete = items[0].IsTrueCell() && items[1].IsTrueCell();
		return isComplete;
	}
}
