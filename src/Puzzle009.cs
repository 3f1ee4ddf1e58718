/*
 * Runs a move-counting puzzle: cells are laid out in centred rows, each push lights the next
 * indicator, and once all indicators are lit the condition is checked. The check passes only when
 * every solution cell holds an item. Otherwise Reset sends moved items back to their start cells,
 * blinks the indicators off and re-enables touch after a delay, and an error sound plays.
 */
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

public class Puzzle009 : ConditionBase
{
    [Header("Puzzle")]
    public Element puzzleParent;
    public Cell009[] cells;
    public Item009[] items;
    public ChangeSprite[] indicators;
    public Cell009[] solutionCells;

    [Header("Sounds")]
    public AudioClip errorSound;
    
    [Header("Other")]
    public Vector2 itemOffset;
    
    [Header("Editor For set Cells positions")]
    public float startPosY;
    public float xRange;
    public float yRange;
    [Tooltip("count in each Row")]
    public int[] rowCounts;
    
    private int maxStepsCount;
    private int curStep;

    private Sequence[] indicatorsTweens;
    private Sequence puzzleEnableTouchableTween;

    private void Awake()
    {
        // One move per indicator, so the indicator count is the move limit.
        maxStepsCount = indicators.Length;
        
        // Cell positions are set before items are placed, since each item takes its cell's
        // position plus itemOffset.
        SetCellPositions();
        
        for (int i = 0, len = cells.Length; i < len; i++)
        {
            var cell = cells[i];
            cell.itemOffset = itemOffset;
            cell.onPushed = OnCellPushed;
            
            // Items placed in cells in the scene are linked both ways and remember that cell as
            // the one Reset returns them to.
            if (cell.item)
            {
                cell.item.cell = cell;
                cell.item.startCell = cell;
                cell.item.pos = cell.pos + itemOffset;
            }
        }

        indicatorsTweens = new Sequence[indicators.Length];
        for (int i = 0; i < indicators.Length; i++)
        {
            var indicator = indicators[i];
            // Each indicator blinks through sprite indices 2, 1 and 2 and ends on 0 over 0.5 s. It
            // is kept alive and paused so Reset can rewind and replay it.
            var indicatorTween = DOTween.Sequence()
                .AppendCallback(() =>
                {
                    indicator.SetSpriteIndex(2);
                })
                .AppendInterval(0.18f)
                .AppendCallback(() =>
                {
                    indicator.SetSpriteIndex(1);
                })
                .AppendInterval(0.14f)
                .AppendCallback(() =>
                {
                    indicator.SetSpriteIndex(2);
                })
                .AppendInterval(0.18f)
                .AppendCallback(() =>
                {
                    indicator.SetSpriteIndex(0);
                })
                .SetAutoKill(false)
                .Pause();
            indicatorsTweens[i] = indicatorTween;
        }
        // Touch returns 0.6 s after a reset, just after the 0.5 s indicator blink.
        puzzleEnableTouchableTween = DOTween.Sequence()
            .AppendInterval(0.6f)
            .AppendCallback(() =>
            {
                puzzleParent.adapter.touchable.EnableTouch();
            })
            .SetAutoKill(false)
            .Pause();
    }

    [ContextMenu("SetCellPositions")]
    public void SetCellPositions()
    {
        // Fills rows left to right, each centred on x 0. With rowCounts 3,2, xRange 1, yRange 1
        // and startPosY 2, the cells get (-1,2), (0,2), (1,2), (-0.5,1) and (0.5,1). rowCounts
        // must cover every cell, or rowCounts[row] runs past its end.
        int len = cells.Length;
        int row = 0;
        int column = 0;

        for (int i = 0; i < len; i++)
        {
            if (column == rowCounts[row])
            {
                row++;
                column = 0;
            }
            
            int curRowCount = rowCounts[row];
            float cellX = (column - (curRowCount - 1) / 2f) * xRange;
            float cellY = startPosY - row * yRange;
            
            cells[i].pos = new Vector2(cellX, cellY);
            
            column++;
        }
    }
    
    private void OnCellPushed()
    {
        curStep++;
        // Pushes beyond the limit light nothing and trigger no further check; the check runs once,
        // on the last allowed move.
        if (curStep <= maxStepsCount)
        {
            indicators[curStep - 1].SetSpriteIndex(1);
            if (curStep == maxStepsCount)
            {
                CheckCondition();
            }
        }
    }
    
    public void Reset()
    {
        puzzleParent.adapter.touchable.DisableTouch();
        
        foreach (var item in items)
        {
            if (item.cell != item.startCell)
            {
                item.PushToStartCell();
            }
        }
        
        curStep = 0;
        for (int i = 0; i < indicatorsTweens.Length; i++)
        {
            indicatorsTweens[i].Rewind();
            indicatorsTweens[i].Play();
        }

        puzzleEnableTouchableTween.Rewind();
        puzzleEnableTouchableTween.Play();
    }
    
    public override bool IsTrueCondition()
    {
        // Only whether the solution cells are filled matters, not which item fills them.
        bool isTrue = true;
        
        for (int i = 0, len = solutionCells.Length; i < len; i++)
        {
            if (solutionCells[i].item == null)
            {
                isTrue = false;
                break;
            }
        }
        if (!isTrue)
        {
            Reset();
            SFXManager.Inst.PlayCustomSound(errorSound);
        }
        return isTrue;
    }
}
