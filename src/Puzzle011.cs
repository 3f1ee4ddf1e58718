/*
 * Connects the lock pins to the picklock: touching a pin disables the puzzle's touch, animates the
 * picklock and checks the condition at once, and touch returns when the animation completes. The
 * lock is solved when every pin is at its true step.
 */
using UnityEngine;

public class Puzzle011 : ConditionBase
{
    public Picklock011 picklock;
    
    [Header("Puzzle")]
    public Item011[] items;

    private void Awake()
    {
        picklock.onActionCompleted = OnActionCompleted;
        for (int i = 0; i < items.Length; i++)
        {
            items[i].onItemTouch = OnItemTouch;
        }
    }

    private void OnItemTouch(Item011 item, bool toUp)
    {
        adapter.touchable.DisableTouch();
        picklock.MoveTo(item, toUp);
        SFXManager.Inst.PlayGameSimpleHit();
        CheckCondition();
    }
    
    private void OnActionCompleted()
    {
        adapter.touchable.EnableTouch();
    }
    
    public override bool IsTrueCondition()
    {
        for (int i = 0; i < items.Length; i++)
        {
            if (!items[i].isTrue())
            {
                return false;
            }
        }

        return true;
    }
}
