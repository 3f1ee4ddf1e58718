/*
 * Holds the translations of every language, parsed from a JSON TextAsset, plus the dictionary of
 * the selected language, and pushes translations into registered adapters. Init parses the asset
 * and registers the adapters listed in the scene wrappers. SetLanguage must follow before any
 * GetTranslate call, since curLanguageData stays null until then. Each registered adapter receives
 * GetTranslate as its delegate, and UpdateAdapters re-runs every adapter after a language change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Norvaren.Localization
{
    public class LocalizationController : MonoBehaviour
    {
        [TooltipAttribute("Select the Json localization data asset")]
        public TextAsset jsonAsset;

        [Space]
        [HeaderAttribute("Must be filled from editor script")]
        public List<LocalizationAdapterSceneWrapper> localizationAdaptersSceneWrappers;

        const Lang defLanguage = Lang.EN;

        /// <summary>
        /// True only after SetLanguage has picked a language dictionary; Init alone leaves it
        /// false.
        /// </summary>
        public bool IsInitData { get => curLanguageData != null; }

        Dictionary<string, Dictionary<string, string>> localizationData;
        Dictionary<string, string> curLanguageData; //dictionary for using in runtime

        /// <summary>
        /// Entries are never removed, so an adapter added twice is updated twice per UpdateAdapters
        /// call.
        /// </summary>
        List<LocalizationAdapter> localizationAdapters = new List<LocalizationAdapter>();
        Lang curLanguage = defLanguage;

        public void Init()
        {
            this.localizationData = GetLocalizationData();
            InitAdaptersFromSceneWrappers();
        }

        /// <summary>
        /// The list itself must not be null, because foreach over null throws. Null entries, such
        /// as wrappers destroyed after the list was filled, are logged and skipped.
        /// </summary>
        void InitAdaptersFromSceneWrappers()
        {
            foreach (var adapterWrapper in localizationAdaptersSceneWrappers)
            {
                if (adapterWrapper == null)
                {
                    Debug.LogError("[Localization] LocalizationAdapter has been removed! Need to update LocalizationAdapters from Scene!");
                    continue;
                }

                AddLocalizationAdapter(adapterWrapper.localizationAdapter);
            }
        }

        #region Data

        Dictionary<string, Dictionary<string, string>> GetLocalizationData()
        {
            if (jsonAsset == null)
            {
                throw new NullReferenceException("[Localization] 'jsonAsset' is not be setted in LocalizationController!");
            }

            // JsonUtility fills the private serialized data field of LocalizationDataSerizlizable
            // from the asset text.
            var dataSerializable = JsonUtility.FromJson<LocalizationDataSerizlizable>(jsonAsset.text);

            return dataSerializable.GetLocaliztionData();
        }

        #endregion

        #region Translating

        /// <summary>
        /// Adapters bind to this overload, since their string[] args convert to object[]. The call
        /// below resolves to the single-argument GetTranslate.
        /// </summary>
        public string GetTranslate(string id, params object[] args)
        {
            string translation = GetTranslate(id);
            // With no args, the translation is returned without formatting, so literal braces in
            // it survive. With args, "Level {0}" and 5 give "Level 5".
            if (args != null && args.Length > 0)
            {
                translation = string.Format(translation, args);
            }
            return translation;
        }

        /// <summary>
        /// Set language data
        /// </summary>
        /// <param name="lang"></param>
        public void SetLanguage(Lang lang)
        {
            curLanguage = lang;
            // The enum name in lower case selects the data's language column, so EN becomes "en".
            // A code absent from the data makes the indexer throw KeyNotFoundException.
            string langCode = curLanguage.ToString().ToLower();
            this.curLanguageData = localizationData[langCode];

            //произвести перевод с новыми данными
            UpdateAdapters();
        }

        /// <summary>
        /// Get current translate value
        /// </summary>
        /// <param name="id"></param>
        public string GetTranslate(string id)
        {
            if (string.IsNullOrEmpty(id))
            {
                Debug.LogWarning("[LanguageController] localization Id can't be null or empty string!");
                return "";
            }

            // A missing id leaves value null, so the fallback below returns the id itself and the
            // UI shows the key.
            curLanguageData.TryGetValue(id, out string value);

            //fallback
            if (string.IsNullOrEmpty(value))
            {
                if ((Const.IS_EDITOR == false && Config.Debug == true) || 
                    (Const.IS_EDITOR == true && Application.isPlaying == true)) //editor debug mode
                {
                    Debug.LogWarning(string.Format("[LanguageController] Translate not found for id: '{0}'", id));
                }

                value = id;
            }

            return value;
        }

        [ContextMenu("UpdateAdapters")]
        public void UpdateAdapters()
        {
            //обновить локализацию присутвующую в сцене

            for (int i = 0; i < this.localizationAdapters.Count; i++)
            {
                this.localizationAdapters[i].UpdateLocalization();
            }
        }

        public void AddLocalizationAdapter(LocalizationAdapter adapter)
        {
            // Replaces any delegate the adapter already had.
            adapter.GetTranslateAction = this.GetTranslate; //для каждого адаптера сразу будет установлен

            this.localizationAdapters.Add(adapter);
        }
        #endregion
    }
}
