/*
 * Editor context-menu tool that captures and restores a two-shaft, thirteen-item Puzzle029 state.
 * ParseStartCondition records cell items, angles rounded to quarter turns, rotation counters and
 * item positions. SetStartCondition writes them back and reparents items through forced
 * UpdateChildren.
 */
using UnityEngine;

public class StartConditionPuzzle029 : Element
{
	public Puzzle029 puzzle;

	public int lastShaft;

	public Vector3[] curRotations;

	public int[] curRotationsPos;

	public Vector2[] itemsPositions0;

	public Vector2[] itemsPositions1;

	[SerializeField]
	public Item029[] cellsItems;

	public Vector3[] cellsItemsRotations;

	private int shaftsCount = 2;

	private int itemsCount = 13;

	[ContextMenu("SetStartCondition")]
	public void SetStartCondition()
	{
		for (int i = 0; i < itemsCount; i++)
		{
			puzzle.cells[i].item = cellsItems[i];
		}
		for (int j = 0; j < shaftsCount; j++)
		{
			puzzle.shafts[j].transform.localEulerAngles = curRotations[j];
			puzzle.shafts[j].curRotationPos = curRotationsPos[j];
			puzzle.shafts[j].itemsPositions = ((j == 0) ? itemsPositions0 : itemsPositions1);
		}
		int otherShaft = ((lastShaft == 1) ? 
			0 : 1);
		// An item in cells of both shafts ends up parented to the shaft updated last, so lastShaft
		// goes last; item angles are reapplied after reparenting.
		puzzle.shafts[otherShaft].UpdateChildren(true);
		puzzle.shafts[lastShaft].UpdateChildren(true);
		for (int k = 0; k < itemsCount; k++)
		{
			puzzle.cells[k].item.transform.localEulerAngles = cellsItemsRotations[k];
		}
	}

	[ContextMenu("ParseStartCondition")]
	public void ParseStartCondition()
	{
		Reset();
		// The shaft with more child objects is taken as the last one that reparented shared items.
		lastShaft = ((puzzle.shafts[0].transform.childCount > puzzle.shafts[1].transform.childCount) ? 
			0 : 1);
		for (int i = 0; i < itemsCount; i++)
		{
			cellsItems[i] = puzzle.cells[i].item;
			// Example: 269.6 / 90 rounds to 3, stored as 270.
			cellsItemsRotations[i] = new Vector3(0f, 0f, Mathf.RoundToInt(puzzle.cells[i].item.transform.localEulerAngles.z / 90f) * 90);
		}
		for (int j = 0; j < shaftsCount; j++)
		{
			curRotations[j] = new Vector3(0f, 0f, Mathf.RoundToInt(puzzle.shafts[j].transform.localEulerAngles.z / 90f) * 90);
			curRotationsPos[j] = puzzle.shafts[j].curRotationPos;
			if (j == 0)
			{
				itemsPositions0 = puzzle.shafts[j].itemsPositions;
			}
			else
			{
				itemsPositions1 = puzzle.shafts[j].itemsPositions;
			}
		}
	}

	private void Reset()
	{
		curRotations = new Vector3[shaftsCount];
		curRotationsPos = new int[shaftsCount];
		itemsPositions0 = new Vector2[itemsCount];
		itemsPositions1 = new Vector2[itemsCount];
		cellsItems = new Item029[itemsCount];
		cellsItemsRotations = new Vector3[itemsCount];
	}
}
