using UnityEngine;

/// <summary>
/// The panel of the game scene that holds the current level.
/// </summary>
public class LevelPanelController : MonoBehaviour
{
    /// <summary>
    /// The level container (stage, level and exit) is created under this transform.
    /// </summary>
    public Transform levelContainer;
}
