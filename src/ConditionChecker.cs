/*
 * True only when every listed condition is true, and also for an empty list.
 */
using System.Collections.Generic;
using System.Linq;

public class ConditionChecker : ConditionBase
{
    public List<ConditionBase> conditions;

    public override bool IsTrueCondition()
    {
        return conditions.All(condition => condition.IsTrueCondition());
    }
}
