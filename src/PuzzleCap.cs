/// <summary>
/// A condition that always holds, usable anywhere a ConditionBase is needed but should never block.
/// </summary>
public class PuzzleCap : ConditionBase
{
    public override bool IsTrueCondition()
    {
        return true;
    }
}
