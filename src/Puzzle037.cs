/*
 * Sliding-item puzzle: every push checks the condition and plays moveSound. It is solved when each
 * cell holds its finishItem, which may be null for a cell that must stay empty.
 */
using UnityEngine;

public class Puzzle037 : ConditionBase
{
	public Element cellsGroup;

	public Cell037[] cells;

	public Item037[] items;

	public AudioClip moveSound;

	private void Awake()
	{
		for (int i = 0; i < cells.Length; i++)
		{
			cells[i].OnCellPush = OnCellPush;
		}
	}

	private void OnCellPush()
	{
		CheckCondition();
		SFXManager.Inst.PlayCustomSound(moveSound);
	}

	public override bool IsTrueCondition()
	{
		bool result = true;
		foreach (Cell037 cell in cells)
		{
			if (cell.item != cell.finishItem)
			{
				result = false;
				break;
			}
		}
		if (!result)
		{
			cellsGroup.touchable = true;
		}
		return result;
	}
}
