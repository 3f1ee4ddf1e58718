using UnityEngine;
using UnityEngine.UI;

namespace Norvaren.Localization
{
    /// <summary>
    /// Wrapper to use without coding, when node is created from editor
    /// All target objects is attaching to parameters
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizationAdapterSceneWrapper : MonoBehaviour
    {
        /// <summary>
        /// Built inline so that the serialized adapter is never null when the controller collects
        /// it.
        /// </summary>
        public LocalizationAdapter localizationAdapter = new LocalizationAdapter();
    }
}
