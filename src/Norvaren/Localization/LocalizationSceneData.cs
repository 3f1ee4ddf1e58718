using UnityEngine;

namespace Norvaren.Localization
{
    /// <summary>
    /// Handle script for localization
    /// </summary>
    public class LocalizationSceneData : MonoBehaviour
    {
    }
}
