/// <summary>
/// A component that can put its object back to its starting state; Resetter calls it.
/// </summary>
public interface IReset
{
    void Reset();
}
