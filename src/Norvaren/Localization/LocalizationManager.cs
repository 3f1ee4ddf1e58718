/*
 * Scene singleton that, on Awake, finds the GameObject named LocalizationController, initializes
 * it and applies the starting language. The current language is read from PrefsManager, passing in
 * the device's system language, and then mapped to Lang. Setting a language switches the
 * controller and stores the matching SystemLanguage back in PrefsManager, which GetCurrentLang
 * reads on the next start. Translation and adapter registration are forwarded to the controller.
 */
using UnityEngine;

namespace Norvaren.Localization
{
    public class LocalizationManager : GameObjectSingleton<LocalizationManager>
    {
        public LocalizationController controller;

        void Awake()
        {
            // The lookup uses the exact object name. A missing object or component throws, so
            // after Awake the controller is never null.
            var controllerGo = GameObject.Find("LocalizationController");
            if (controllerGo == null)
            {
                throw new System.NullReferenceException(string.Format("[Localization] '{0}' must be added to Scene!",
                    "LocalizationController"));
            }
            controller = controllerGo.GetComponent<LocalizationController>();
            if (controller == null)
            {
                throw new System.NullReferenceException(string.Format("[Localization] '{0}' must be added to Scene!",
                    "LocalizationController"));
            }

            controller.Init();

            InitStartLanguage();
        }

        public void InitStartLanguage()
        {
            SetLanguage(GetCurrentLang());
        }

        public string GetTranslate(string id) { return controller.GetTranslate(id); }
        public string GetTranslate(string id, params object[] args) { return controller.GetTranslate(id, args); }

        public LocalizationAdapter AddRuntimeAdapter(LocalizationAdapter adapter)
        {
            controller.AddLocalizationAdapter(adapter);
            return adapter;
        }

        public void ToggleLanguage()
        {
            // Only EN and RU alternate; any other current language switches to RU, because only EN
            // leads to the else branch being skipped.
            if (GetCurrentLang() == Lang.EN)
                SetLanguage(Lang.RU);
            else
                SetLanguage(Lang.EN);
        }
        public void SetLanguage(Lang lang)
        {
            controller.SetLanguage(lang);
            GameObjectSingleton<PrefsManager>.Inst.SetLanguage(GetSystemLanguageByGameLanguage(lang));
        }

        public Lang GetCurrentLang()
        {
            var deviceSystemLanguage = Application.systemLanguage;
            var gameSystemLanguage = GameObjectSingleton<PrefsManager>.Inst.GetLanguage(deviceSystemLanguage);

            return GetGameLanguageBySystemLanguage(gameSystemLanguage);
        }

        /// <summary>
        /// Unmapped values fall back to English.
        /// </summary>
        public SystemLanguage GetSystemLanguageByGameLanguage(Lang language)
        {
            switch (language)
            {
                case Lang.EN: return SystemLanguage.English;
                case Lang.RU: return SystemLanguage.Russian;
                default: return SystemLanguage.English;
            }
        }
        /// <summary>
        /// Any other system language maps to EN; for example, SystemLanguage.German gives Lang.EN,
        /// so such a device starts in English.
        /// </summary>
        public Lang GetGameLanguageBySystemLanguage(SystemLanguage systemLanguage)
        {
            switch (systemLanguage)
            {
                case SystemLanguage.English: return Lang.EN;
                case SystemLanguage.Russian: return Lang.RU;
                default: return Lang.EN;
            }
        }
    }
}
