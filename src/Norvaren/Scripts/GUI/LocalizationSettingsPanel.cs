/*
 * Button handler that maps 1 to English and 2 to Russian; any other value changes nothing.
 */
using UnityEngine;
using Norvaren.Localization;

namespace Norvaren.Scripts.GUI
{
    public class LocalizationSettingsPanel : MonoBehaviour
    {
        public void OnClickLanguageButton(int langId)
        {
            if (langId == 1)
            {
                GameObjectSingleton<LocalizationManager>.Inst.SetLanguage(Lang.EN);
            }
            else if (langId == 2)
            {
                GameObjectSingleton<LocalizationManager>.Inst.SetLanguage(Lang.RU);
            }
        }
    }
}
