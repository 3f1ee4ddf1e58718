/*
 * A rotating shaft carrying its cells' items. Each turn shifts items along cells and the stored
 * relative positions, then either rotates instantly or plays one step of a looping relative
 * rotation. The right-side shaft uses four -90 degree steps shifting two items; the other uses two
 * -180 degree steps shifting four. OnTurnBegin and OnTurnEnd must be assigned before animated
 * turns. It is solved when common cells hold commonItemsId and all cells hold that or itemsId.
 */
using UnityEngine;
using DG.Tweening;

public class Shaft029 : ConditionBase
{
	public delegate void OnTurnBeginShaft029(Shaft029 shaft);

	public Cell029[] cells;

	public Cell029[] commonCells;

	public bool rightSide;

	public int itemsId;

	public int commonItemsId;

	public OnTurnBeginShaft029 OnTurnBegin;

	public OnTurnBeginShaft029 OnTurnEnd;

	private Tween turnTween;

	private Vector3 rotateVector3;

	private int shiftItemsCount;

	private int rotationsCount;

	[HideInInspector]
	public int curRotationPos;

	[HideInInspector]
	public Vector2[] itemsPositions;

	private Item029[] tmpItems;

	private void Awake()
	{
		tmpItems = new Item029[cells.Length];
		itemsPositions = new Vector2[cells.Length];
		for (int i = 0; i < itemsPositions.Length; i++)
		{
			// Positions are stored relative to the shaft, which suits items once they are parented
			// to it.
			itemsPositions[i] = cells[i].pos - pos;
		}
		if (rightSide)
		{
			rotationsCount = 4;
			shiftItemsCount = 2;
			rotateVector3 = new Vector3(0, 0, -90);
		}
		else
		{
			rotationsCount = 2;
			shiftItemsCount = 4;
			rotateVector3 = new Vector3(0, 0, -180);
		}
		// Infinite incremental loops that pause after each completed step let every Play advance
		// by exactly one rotateVector3.
		turnTween = transform.DOLocalRotate(rotateVector3, 0.5f, RotateMode.FastBeyond360).SetLoops(-1, LoopType.Incremental).SetRelative(true)
			.OnPlay(delegate
			{
				UpdateChildren(false);
			})
			.OnStepComplete(delegate
			{
				turnTween.Pause();
				OnTurnEnd(this);
			})
			.Pause();
	}

	public void UpdateChildren(bool forced)
	{
		for (int i = 0; i < cells.Length; i++)
		{
			Cell029 cell = cells[i];
			cell.item.transform.SetParent(transform);
			if (forced)
			{
				cell.item.pos = itemsPositions[i];
				continue;
			}
			float distance = Vector2.Distance(cell.item.pos, itemsPositions[i]);
			if (distance > 1f)
			{
				cell.item.transform.DOLocalMove(itemsPositions[i], 0.5f);
			}
		}
	}

	public void Turn(bool forced)
	{
		curRotationPos++;
		if (curRotationPos == rotationsCount)
		{
			curRotationPos = 0;
		}
		ShiftItemsInCells(shiftItemsCount);
		itemsPositions = itemsPositions.ShiftVectorArray(shiftItemsCount);
		if (forced)
		{
			UpdateChildren(true);
			transform.Rotate(rotateVector3);
		}
		else
		{
			turnTween.Play();
			OnTurnBegin(this);
		}
	}

	private void ShiftItemsInCells(int shift)
	{
		int count = cells.Length;
		for (int i = 0; i < count; i++)
		{
			tmpItems[i] = cells[i].item;
		}
		for (int j = 0; j < count; j++)
		{
			// The item in cell j lands in j + shift, wrapping once. Example: with 8 cells and
			// shift 2, cell 7 goes to cell 1.
			int targetIndex = j + shift;
			if (targetIndex >= count)
			{
				targetIndex -= count;
			}
			cells[targetIndex].item = tmpItems[j];
		}
	}

	public override bool IsTrueCondition()
	{
		bool result = true;
		foreach (Cell029 commonCell in commonCells)
		{
			if (commonCell.item.id != commonItemsId)
			{
				result = false;
				break;
			}
		}
		if (result)
		{
			foreach (Cell029 cell in cells)
			{
				if (cell.item.id != commonItemsId && cell.item.id != itemsId)
				{
					result = false;
					break;
				}
			}
		}
		return result;
	}
}
