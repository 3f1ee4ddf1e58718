/*
 * Links each cell with its starting item and checks the condition after every push; the puzzle is
 * solved when every cell whose requiredItemId is not -1 holds an item with that id.
 */
using UnityEngine;

public class Puzzle012 : ConditionBase
{
    [Header("Puzzle")]
    public Cell012[] cells;
    public Item012[] items;

    private void Awake()
    {
        for (int i = 0; i < cells.Length; i++)
        {
            var cell = cells[i];
            cell.onPushed = CheckCondition;
            if (cell.item)
            {
                cell.item.cell = cell;
                cell.item.pos = cell.pos;
            }
        }
    }

    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        for (int i = 0; i < cells.Length; i++)
        {
            var cell = cells[i];
            // -1 marks a cell whose content does not matter.
            if (cell.requiredItemId != -1)
            {
                if (!cell.item || cell.item.id != cell.requiredItemId)
                {
                    isTrue = false;
                    break;
                }
            }
        }

        return isTrue;
    }
}
