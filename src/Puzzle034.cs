/*
 * A placement puzzle. Each dropped Item034 is compared, by its index, with the same index in every
 * PuzzleSolution. A piece that fits no solution there goes to Item034.Reset; one that fits any
 * solution triggers CheckCondition. The condition holds when one solution fits every piece within
 * accuracyRange. That solution's positions then snap all pieces into place.
 */
using System;
using UnityEngine;

public class Puzzle034 : ConditionBase
{
	[Serializable]
	public class PuzzleSolution
	{
		[Serializable]
		public class ItemData
		{
			public Vector2 pos;

			public ItemData(int id, Vector2 pos)
			{
				this.pos = pos;
			}
		}

		public ItemData[] itemsData;

		public PuzzleSolution(int capacity)
		{
			itemsData = new ItemData[capacity];
		}

		public bool CheckItems(Item034[] items, float accuracyRange)
		{
			for (int i = 0; i < items.Length; i++)
			{
				if (!CheckItem(items[i], i + 1, accuracyRange))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// id is one-based, so item index i uses itemsData[i]. Example: accuracyRange 20, piece at
		/// (105,100), target (100,100): a distance of 5 passes.
		/// </summary>
		public bool CheckItem(Item034 targetItem, int id, float accuracyRange)
		{
			return Vector2.Distance(targetItem.pos, itemsData[id - 1].pos) <= accuracyRange;
		}
	}

	public float accuracyRange;

	public Item034[] items;

	public PuzzleSolution[] solutions;

	private void Awake()
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i].onEndDrag = OnItemEndDrag;
		}
	}

	private void Check(Item034 targetItem)
	{
		// Item order in items must match itemsData order in each solution.
		int id = 0;
		for (int i = 0; i < items.Length; i++)
		{
			if (items[i] == targetItem)
			{
				id = i + 1;
				break;
			}
		}
		bool matched = false;
		for (int j = 0; j < solutions.Length; j++)
		{
			if (solutions[j].CheckItem(targetItem, id, accuracyRange))
			{
				matched = true;
				break;
			}
		}
		if (matched)
		{
			CheckCondition();
		}
		else
		{
			targetItem.Reset();
		}
	}

	private void OnItemEndDrag(Item034 dragItem)
	{
		Check(dragItem);
	}

	public void OnPuzzleShow()
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i].OnPuzzleShow();
		}
	}

	public void OnPuzzleHide()
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i].OnPuzzleHide();
		}
	}

	private void ItemsComplete(PuzzleSolution solution)
	{
		for (int i = 0; i < items.Length; i++)
		{
			items[i].Complete(solution.itemsData[i].pos);
		}
	}

	/// <summary>
	/// Solutions are tried in array order, and the first full match wins.
	/// </summary>
	public override bool IsTrueCondition()
	{
		PuzzleSolution matchedSolution = null;
		for (int i = 0; i < solutions.Length; i++)
		{
			PuzzleSolution solution = solutions[i];
			if (solution.CheckItems(items, accuracyRange))
			{
				matchedSolution = solution;
				break;
			}
		}
		bool result = matchedSolution != null;
		if (matchedSolution != null)
		{
			ItemsComplete(matchedSolution);
		}
		return result;
	}
}
