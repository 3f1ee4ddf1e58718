/*
 * Runs one action per target entity, chosen by that entity's position in targetEntityArray. Once
 * the matches reach the number of targets, it stops accepting touches and fires AfterLastAction.
 */
using UnityEngine;
using UnityEngine.Events;

public class MultipleEntityListener : EntityListener
{
    public UnityEvent[] actions;
    public UnityEvent AfterLastAction;

    private int calledActionsCount;
    private int currentActionsIndex;

    internal override void CheckForAction(Entity entity)
    {
        int i = 0;
        int count = targetEntityArray.Count; // don't need to recalc the count of entities
        for (; i < count; i++)
        {
            if (entity != null && entity == targetEntityArray[i])
            {
                // OnAction reads this index to pick from actions. calledActionsCount counts
                // matches, not distinct entities, so a repeated match of one entity also counts
                // toward the total.
                currentActionsIndex = i;
                EntityAction(entity);
                calledActionsCount++;
                if (calledActionsCount != count)
                {
                    break;
                }

                touchable = false;
                AfterLastAction.Invoke();
                return;
            }
        }
    }

    internal override void OnAction()
    {
        actions[currentActionsIndex].Invoke();
    }
}
