/*
 * Binds one UI Text to a localization id and rewrites that Text whenever UpdateLocalization runs.
 * The translation comes from the GetTranslateAction delegate, which a controller assigns when the
 * adapter is registered. CheckAdapter gates every update: it needs a live Text, a non-empty id
 * other than "-", and an assigned delegate. The fetched string then passes through newline
 * unescaping, an optional format pattern and optional upper-casing, and the Text is finally shrunk
 * to fit its width.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Norvaren.Localization
{
    [Serializable]
    public class LocalizationAdapter
    {
        [SerializeField] Text text;
        public Text Text { get => text; set => text = value; }

        [Space]
        [TooltipAttribute("Use '-' symbol, for ignore adapter update (and avoid adapter warning of localization error)")]
        [SerializeField] string id = "";
        public string Id { get => id; set => id = value; }

        [SerializeField] string[] args;
        public string[] Args { get => args; set => args = value; }

        [SerializeField] string postFormatting;
        public string PostFormatting { get => postFormatting; set => postFormatting = value; }

        [SerializeField] bool toUpperCase;
        public bool ToUpperCase { get => toUpperCase; set => toUpperCase = value; }

        [SerializeField] bool hasMultipleLines;
        public bool HasMultipleLines { get => hasMultipleLines; set => hasMultipleLines = value; }

        /// <summary>
        /// Receives the id and args and returns the text to show. It stays null until the adapter
        /// is registered, and CheckAdapter refuses every update while it is null.
        /// </summary>
        public Func<string, string[], string> GetTranslateAction;

        public LocalizationAdapter()
        {
        }

        public LocalizationAdapter(Text text, string id = "", params string[] args)
        {
            this.text = text;
            this.id = id;
            this.args = args;
        }

        /// <summary>
        /// Returns the same instance so that setup calls can be chained after the constructor.
        /// </summary>
        public LocalizationAdapter SetPostFormatting(string postFomatting)
        {
            this.postFormatting = postFomatting;
            return this;
        }

        public LocalizationAdapter SetToUpperCase(bool value = true)
        {
            this.toUpperCase = value;
            return this;
        }

        public void UpdateLocalization()
        {
            if (CheckAdapter() == false)
                return;

            string localizedValue = this.GetTranslateAction(id, args);
            SetLocalizedText(localizedValue);
        }

        /// <summary>
        /// The order of these steps matters. For example, with postFormatting "{0}:" and
        /// toUpperCase set, "hp" becomes "HP:". Because upper-casing runs last, it also changes the
        /// pattern's own literal text.
        /// </summary>
        void SetLocalizedText(string localizedValue)
        {
            // Turns the two-character sequence backslash plus n, as stored in the data, into a
            // real line break.
            if (hasMultipleLines)
                localizedValue = localizedValue.Replace(@"\n", "\n");

            // The translation fills {0} of the pattern. A pattern that uses a higher placeholder
            // index makes string.Format throw a FormatException.
            if (string.IsNullOrEmpty(postFormatting) == false)
                localizedValue = string.Format(postFormatting, localizedValue);

            if (toUpperCase)
                localizedValue = localizedValue.ToUpper();

            this.text.text = localizedValue;

            AdjustTextWidth();
        }

        public bool CheckAdapter()
        {
            // Unity's bool conversion treats a destroyed Text as missing, so that case is logged
            // here as well.
            if (!text)
            {
                Debug.LogError(string.Format("[LocalizationAdapter] Field 'text' == null!  Id: {0} \nMaybe Text field not be setted from Editor Script or has been removed in runtime!", id));
                return false;
            }

            if (string.IsNullOrEmpty(id))
            {
                Debug.LogWarning(string.Format("[LocalizationAdapter] Field 'id' == null!  Oject: {0} | Parent: {1}\nField 'id' is not specified in LocalizationAdapter!",
                    text.gameObject.name,
                    text.transform.parent != null ? text.transform.parent.name : "null"));
                return false;
            }

            // "-" stops the update without any log, which marks the adapter as deliberately
            // skipped.
            if (id == "-")
                return false;

            if (this.GetTranslateAction == null)
            {
                Debug.LogError(string.Format("[Localization] LocalizationAdapter must be added to LocalizationController: 'Localize.AddRuntimeAdapter()'\n Id: '{0}' | Text: '{1}'",
                    id,
                    text != null ? text.name : ""));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs after the text is assigned, because preferredWidth depends on the new content. The
        /// scale is not reset first.
        /// </summary>
        void AdjustTextWidth()
        {
            text.AdjustScaleToPrefferdWidth();
        }
    }
}
