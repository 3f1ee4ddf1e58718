/*
 * Checks a gridRange x gridRange board, true only when no row or column holds two items with the
 * same groupId. Awake allocates one flag per row and per column and builds a paused, reusable
 * delayed sequence. It also hooks CheckCondition to every cell's onPushed so each swap triggers a
 * check. IsTrueCondition recomputes the line flags and restarts the sequence. After 0.4 s the
 * sequence refreshes the cell indicators, the field indicators and the count label.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Puzzle007 : ConditionBase
{
    [Header("Puzzle values")]
    public int gridRange;

    [Space(5)]
    public Cell007[] cells;
    public Item007[] items;

    [Space(5)]
    public Image[] cellsRowIndicators;
    public Image[] cellsColumnIndicators;
    public Image[] cellsCoverIndicators;
    public Image[] puzzleFieldIndicators;

    [Space(5)]
    public Text trueLinesCountLabel;

    [Space(5)]
    public Color puzzleFieldIndicatorsOnColor;
    public Color puzzleFieldIndicatorsOffColor;

    [Space(5)]
    public AudioClip puzzleFieldIndicatorsChangeSound;

    private bool[] linesTrueValues;
    private Tween updateIndicatorsTween;

    private void Awake()
    {
        // Flags 0..gridRange-1 are rows and gridRange..2*gridRange-1 are columns, so a 4x4 grid
        // has 8 flags.
        var linesCount = gridRange * 2;
        linesTrueValues = new bool[linesCount];

        // Kept alive and paused so it can be restarted on every check. The 0.4 s wait equals
        // Cell007's move tween, so the indicators change once the swapped items have landed.
        updateIndicatorsTween = DOTween.Sequence().AppendInterval(0.4f)
                                                    .AppendCallback(()=>
                                                    {
                                                        UpdateCellsIndicators();
                                                        UpdatePuzzleFieldIndicators();
                                                        UpdateTrueLinesCountLabel();
                                                    })
                                                    .SetAutoKill(false)
                                                    .Pause();


        var cellsCount = cells.Length;
        for (int cellIndex = 0; cellIndex < cellsCount; cellIndex++)
        {
            cells[cellIndex].onPushed += CheckCondition;
        }

        // Sets the indicators and label from the starting layout.
        CheckCondition();
    }

	public override bool IsTrueCondition()
    {
        // cells must be ordered row by row with gridRange*gridRange entries, and every cell must
        // hold an item, because each comparison reads item.groupId.
        bool result = true;

        for (int i = 0; i < linesTrueValues.Length; i++)
        {
            // Every line starts true and is cleared below when a duplicate is found in it.
            linesTrueValues[i] = true;
        }

        int cellsCount = cells.Length;
        for (int cellIndex1 = 0; cellIndex1 < cellsCount; cellIndex1++)
        {
            Cell007 cell1 = cells[cellIndex1];

            // In a 4-wide grid, cell 5 is row 1, column 1.
            var rowIndex1 = cellIndex1 / gridRange;
            var columnIndex1 = cellIndex1 % gridRange;

            var isTrueItem = true;
            var isTrueRowItem = true;
            var isTrueColumnItem = true;

            // Covers the rest of the same row, from the row's first index up to the next row's
            // first index.
            for (int bondedItemIndex = rowIndex1 * gridRange; bondedItemIndex < rowIndex1 * gridRange + gridRange; bondedItemIndex++)
            {
                if (cellIndex1 == bondedItemIndex)
                    continue;

                if (cells[bondedItemIndex].item.groupId == cell1.item.groupId)
                {
                    isTrueItem = false;
                    isTrueRowItem = false;
                }
            }
            
            // Steps down the column by gridRange: column 1 of a 4x4 grid visits 1, 5, 9 and 13.
            for (int bondedItemIndex = columnIndex1; bondedItemIndex < cellsCount; bondedItemIndex += gridRange)
            {
                if (cellIndex1 == bondedItemIndex)
                    continue;

                //check group id
                if (cells[bondedItemIndex].item.groupId == cell1.item.groupId)
                {
                    isTrueItem = false;
                    isTrueColumnItem = false;
                }
            }

            // One duplicate anywhere makes the whole result false. The loop still continues so
            // that every line flag is computed for the indicators.
            if (result && !isTrueItem)
            {
                result = false;
            }

            if (!isTrueRowItem && linesTrueValues[rowIndex1])
            {
                linesTrueValues[rowIndex1] = false;
            }

			// Column flags come after the row flags, at gridRange + column.
			if (!isTrueColumnItem && linesTrueValues[gridRange + columnIndex1])
            {
                linesTrueValues[gridRange + columnIndex1] = false;
            }
        }

        // Restart(true, -1) replays the wait from the beginning, so checks in quick succession
        // yield one refresh 0.4 s after the last of them.
        updateIndicatorsTween.Restart(true, -1);

        return result;
    }

    /// <summary>
    /// Maps the two line flags to Cell007's indicator codes: 3 for both, 1 for the row only, 2 for
    /// the column only, 0 for neither.
    /// </summary>
    private int GetCellState(bool isTrueRow, bool isTrueColumn)
    {
        var cellState = 0;

        if (isTrueRow && isTrueColumn)
        {
            cellState = 3;
        }
        else if (isTrueRow)
        {
            cellState = 1;
        }
        else if (isTrueColumn)
        {
            cellState = 2;
        }

        return cellState;
    }

    private void UpdateCellsIndicators()
    {
        //cell indicators
        for (int i = 0; i < cells.Length; i++)
        {
            var cell = cells[i];

            //row,column index
            var rowIndex = i / gridRange;
            var columnIndex = i % gridRange;

            //check condition in row and column of current cell
            var isTrueRow = linesTrueValues[rowIndex];
            var isTrueColumn = linesTrueValues[gridRange + columnIndex];

            var cellState = GetCellState(isTrueRow, isTrueColumn);

            cell.SetIndicatorState(cellState);
        }
    }

    private void UpdatePuzzleFieldIndicators()
    {
		for (int i = 0; i < puzzleFieldIndicators.Length; i++)
        {
            // Indexed like linesTrueValues: row indicators first, then columns. The array must
            // therefore not be longer than 2*gridRange.
            var isTruePuzzleIndicator = linesTrueValues[i];
            var pfIndicator = puzzleFieldIndicators[i];
            var indicatorColor = linesTrueValues[i] ? puzzleFieldIndicatorsOnColor : puzzleFieldIndicatorsOffColor;

            // Only a colour change triggers sound and animation, so repeated checks leave
            // unchanged lines quiet. A line turning true pops in from transparent at double scale,
            // while a line turning false only fades its colour.
            if (pfIndicator.color != indicatorColor)
            {
                SFXManager.Inst.PlayCustomSound(puzzleFieldIndicatorsChangeSound);

                if (isTruePuzzleIndicator)
                {
                    pfIndicator.SetAlpha(0);
                    pfIndicator.transform.localScale = new Vector3(2, 2, 2);
                    DOTween.Sequence().Join(pfIndicator.transform.DOScale(1, 0.2f).SetEase(Ease.OutQuad))
                                        .Join(pfIndicator.DOColor(indicatorColor, 0.2f).SetEase(Ease.OutQuad));
                }
                else
                {
                    DOTween.Sequence().Join(pfIndicator.DOColor(indicatorColor, 0.2f).SetEase(Ease.OutQuad));
                }
            }
        }
    }

	private void UpdateTrueLinesCountLabel()
	{
		var trueLinesCount = 0;
		for (int i = 0; i < linesTrueValues.Length; i++)
		{
			if (linesTrueValues[i])
				trueLinesCount++;
		}
		// Shows satisfied lines over all lines, for example "6 / 8" on a 4x4 grid with two broken
		// lines.
		trueLinesCountLabel.text = string.Format("{0} / {1}", trueLinesCount, linesTrueValues.Length);
	}
}
