/*
 * Arithmetic path puzzle. Tapping from startCell through adjacent cells folds each number or
 * operator into curValue until an '=' cell triggers the check. A cell with no free neighbour, or a
 * wrong total, resets all cells and replays startCell after half a second. A right total makes the
 * end cell shrink back from triple size.
 */
using UnityEngine;
using DG.Tweening;

public class Puzzle030 : ConditionBase
{
	public Cell030[] cells;

	public Cell030 startCell;

	public Cell030 endCell;

	public Color endCellErrorColor;

	public Color endCellSolutionColor;

	public int solutionValue;

	public int curValue;

	public string lastOperator;

	public AudioClip errorSound;

	private bool isStarted;

	private Cell030 prevCell;

	private Tween resetTween;

	private Tween endCellErrorTween;

	private Tween endCellSolutionTween;

	private void Awake()
	{
		foreach (Cell030 cell in cells)
		{
			cell.OnAction = OnCellAction;
		}
		resetTween = DOTween.Sequence().AppendInterval(0.5f).AppendCallback(delegate
		{
			OnCellAction(startCell);
		})
			.SetAutoKill(false)
			.Pause();
		endCellErrorColor.a = 0f;
		endCellSolutionColor.a = 0f;
		// Six yoyo loops pulse the end cell three times before the reset runs.
		endCellErrorTween = endCell.transform.DOScale(1.5f, 0.1f).SetEase(Ease.OutQuad).SetLoops(6, LoopType.Yoyo)
			.OnComplete(delegate
			{
				Reset();
			})
			.SetAutoKill(false)
			.Pause();
		endCellSolutionTween = DOTween.Sequence().Append(endCell.transform.DOScale(1f, 0.5f).SetEase(Ease.InQuad)).Pause();
	}

	private void Start()
	{
		OnCellAction(startCell);
	}

	public void OnCellAction(Cell030 cell)
	{
		cell.Enable();
		if (prevCell != null)
		{
			prevCell.DeactivateNearCells();
		}
		if (cell.value != "=")
		{
			Add(cell.value);
			prevCell = cell;
			// A dead end, where no non-enabled neighbour exists, restarts the puzzle.
			if (!cell.ActivateNearCells())
			{
				Reset();
			}
		}
		else
		{
			CheckCondition();
		}
	}

	/// <summary>
	/// Operators only set lastOperator. A number replaces curValue when no operator was seen yet,
	/// and otherwise adds or subtracts. Example: taps 7, -, 2, +, 4 give 7, then 5, then 9. Any
	/// other non-numeric string makes int.Parse throw.
	/// </summary>
	public void Add(string value)
	{
		if (value == "+" || value == "-")
		{
			lastOperator = value;
		}
		else
		{
			int number = int.Parse(value);
			if (lastOperator == "")
			{
				curValue = number;
			}
			else if (lastOperator == "+")
			{
				curValue += number;
			}
			else if (lastOperator == "-")
			{
				curValue -= number;
			}
		}
		if (!isStarted)
		{
			isStarted = true;
		}
	}

	public void Reset()
	{
		curValue = 0;
		lastOperator = "";
		prevCell = null;
		foreach (Cell030 cell in cells)
		{
			cell.Reset();
		}
		resetTween.Restart();
	}

	public override bool IsTrueCondition()
	{
		bool isSolved = curValue == solutionValue;
		if (!isSolved)
		{
			endCell.Enable();
			endCell.image.color = endCellErrorColor;
			endCellErrorTween.Restart();
			SFXManager.Inst.PlayCustomSound(errorSound);
		}
		else
		{
			endCell.Enable();
			endCell.image.color = endCellSolutionColor;
			endCell.transform.localScale = new Vector3(3f, 3f, 3f);
			endCellSolutionTween.Play();
		}
		return isSolved;
	}
}
