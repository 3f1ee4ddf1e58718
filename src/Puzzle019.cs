/*
 * Checks after each drag ends that every dial's isTrue flag, set during the drag, is on.
 */
using UnityEngine;

public class Puzzle019 : ConditionBase
{
    public Item019[] items;

    private void Awake()
    {
        foreach (var item in items)
        {
            item.onEndDragAction = CheckCondition;
        }
    }

    public override bool IsTrueCondition()
    {
        bool isTrue = true;
        foreach (var item in items)
        {
            // One dial out of range fails the whole puzzle.
            if (!item.isTrue)
            {
                isTrue = false;
                break;
            }
        }

        return isTrue;
    }
}
