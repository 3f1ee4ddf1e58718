/*
 * A piece that steps between Cell036 nodes by direction, refuses locked or used targets, and
 * reports finished moves through OnItemMoved.
 */
using DG.Tweening;

public class Item036 : Element
{
	public Cell036 cell;

	public Cell036 startCell;

	public Cell036 finishCell;

	public CallbackAction OnItemMoved;

	private void Awake()
	{
		cell = startCell;
		cell.used = true;
		pos = cell.pos;
	}

	public Cell036 GetCellFromDirection(int direction)
	{
		return cell.nearCells[direction];
	}

	public void Move(int direction)
	{
		Cell036 targetCell = this.cell.nearCells[direction];
		if (targetCell != null && !targetCell.locked && !targetCell.used)
		{
			rect.DOAnchorPos(targetCell.pos, 0.3f).SetEase(Ease.InOutSine).OnComplete(delegate
			{
				if (!DOTween.IsTweening(rect))
				{
					OnItemMoved();
				}
			});
			// Occupancy flags change at once, before the animation ends, so a second piece moved
			// in the same step sees this cell as taken and the old cell as free.
			this.cell.used = false;
			targetCell.used = true;
			this.cell = targetCell;
		}
	}

	public bool IsTrueCell()
	{
		return cell == finishCell;
	}
}
