/*
 * Coordinates rotating shafts: each turn disables touch and checks whether every checking cell
 * holds an item with id 1. Touch comes back after the turn unless the puzzle is already solved.
 */
using UnityEngine;

public class Puzzle015 : ConditionBase
{
    public Cell015[] cells;
    public Cell015[] checkingCells;
    
    public Shaft015[] shafts;
    
    private bool isComplete;

    private void Awake()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].item.pos = cells[i].pos;
        }
        
        foreach (var shaft in shafts)
        {
            shaft.onTurnBegin = onShaftTurnBegin;
            shaft.onTurnEnd = onShaftTurnEnd;
        }
    }
    
    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        for (int i = 0; i < checkingCells.Length; i++)
        {
            if (checkingCells[i].item.id != 1)
            {
                isTrue = false;
                break;
            }
        }

        if (isTrue)
        {
            isComplete = true;
        }

        return isTrue;
    }

    private void onShaftTurnBegin()
    {
        adapter.touchable.DisableTouch();
        
        // Shaft015 reassigns items to cells before it calls onTurnBegin, so the check sees the
        // layout after the turn.
        CheckCondition();
    }
    
    private void onShaftTurnEnd()
    {
        if (!isComplete)
        {
            adapter.touchable.EnableTouch();
        }
    }
}
