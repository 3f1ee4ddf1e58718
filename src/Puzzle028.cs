/*
 * Checks the sprite-cycling puzzle. It is solved when every Cell028 shows its correct sprite
 * index.
 */
using UnityEngine;
using UnityEngine.UI;

public class Puzzle028 : ConditionBase
{
    public Cell028[] cells;

    void Awake()
    {
        foreach(Cell028 cell in cells)
        {
            // Tiles report only when they land on their correct sprite.
            cell.OnSpriteChanged = CheckCondition;
        }
    }

    public override bool IsTrueCondition()
    {
        bool isComplete = true;
        foreach (Cell028 cell in cells)
        {
            if (cell.spriteIndex != cell.trueSpriteIndex)
            {
                isComplete = false;
                break;
            }
        }
        return isComplete;
    }

}
