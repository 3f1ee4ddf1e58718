/*
 * Checks the swipe puzzle after every move. It is solved when each Cell025 that has a required
 * item holds it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Puzzle025 : ConditionBase
{
    public Cell025[] cells;

    void Awake()
    {
        foreach (Cell025 cell in cells)
        {
            cell.onPushed = OnCellPushed;
        }
    }

    void OnCellPushed()
    {
        CheckCondition();
    }

    public override bool IsTrueCondition()
    {bool isTrue = true;
        foreach (Cell025 cell in cells)
        {
            // Slots without a required item are ignored, whatever they hold.
            if (cell.requiredItem)
            {
                if (cell.item != cell.requiredItem)
                {
                    isTrue = false;
                    break;
                }
            }    
        }
        return isTrue;
    }

}
