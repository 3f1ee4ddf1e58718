/*
 * Feeds each swipe direction index, 0 to 7, to passwordListener as text; IsTrueCondition always
 * returns false.
 */
using UnityEngine;

public class Puzzle016 : ConditionBase
{
    public PasswordListener passwordListener;
    public Item016 item016;

    private void Awake()
    {
        item016.onPushedAction = OnItemPushed;
    }

    private void OnItemPushed(int direction)
    {
        passwordListener.Add(direction.ToString());
    }

    public override bool IsTrueCondition()
    {
        return false;
    }
}
