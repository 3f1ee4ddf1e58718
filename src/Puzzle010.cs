/*
 * Sets up a sliding-tile grid: cells are placed row by row, and each cell's required item is the
 * item at the same index. Items start either in that solved order or in the order given by
 * startPositions, and the condition is checked after every push.
 */
using UnityEngine;

public class Puzzle010 : ConditionBase
{
    [Header("Puzzle")]
    public float cellSize;
    public int gridRange;
    [Tooltip("Empty - for ignore")]
    public string startPositions;
    
    [Space(5)]
    public Cell010[] cells;
    public Item010[] items;

    private void Awake()
    {
        int len = cells.Length;
        // This is true when a start layout is given, and then the layout string is used.
        bool hasStartPositions = !string.IsNullOrEmpty(startPositions);
        
        for (int i = 0; i < len; i++)
        {
            var cell = cells[i];

            cell.requiredItem = items[i];
            // Cells go row by row from the top-left, centred on 0: with gridRange 3 and cellSize
            // 1, cell 0 is at (-1,1), cell 4 at (0,0) and cell 8 at (1,-1).
            cell.pos = new Vector2((i % gridRange - gridRange / 2f) * cellSize + cellSize / 2f,
                                    (gridRange - 1 - i / gridRange - gridRange / 2f) * cellSize + cellSize / 2f);

            cell.onPushed += CheckCondition;
            
            if (!hasStartPositions)
            {
                var item = items[i];
                cell.item = item;
                item.cell = cell;
                item.pos = cell.pos;
            }
        }

        if (hasStartPositions)
        {
            int[] itemIds = new int[len];
            // startPositions lists 1-based item numbers per cell, separated by commas, so "2,1,3"
            // puts items[1] in cell 0. It needs at least one entry per cell.
            var strPositions = startPositions.Split(',');
            
            for (int i = 0; i < len; i++)
            {
                itemIds[i] = int.Parse(strPositions[i]) - 1;

                var cell = cells[i];
                var item = items[itemIds[i]];
                cell.item = item;
                item.cell = cell;
                item.pos = cell.pos;
            }
        }
    }
    
    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        for (int i = 0, len = cells.Length; i < len; i++)
        {
            var cell = cells[i];
            // Solved only when every cell holds the item with its own index.
            if (cell.item != cell.requiredItem)
            {
                isTrue = false;
                break;
            }
        }
        return isTrue;
    }
}
