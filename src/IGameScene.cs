/// <summary>
/// Marks the game scene.
/// </summary>
public interface IGameScene
{
}
