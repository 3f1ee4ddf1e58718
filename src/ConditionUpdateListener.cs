/*
 * Checks the condition every frame, so its action fires on each frame it holds.
 */
using UnityEngine;

public class ConditionUpdateListener : Element
{
    public ConditionBase condition;

    void Update()
    {
        condition.CheckCondition();
    }
}
