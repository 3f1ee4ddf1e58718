/*
 * Turns a JSON-deserialized table into nested dictionaries that map a language code to ids and
 * their texts. Row 0 is a header whose value array names the language of each column, and every
 * later row is an id with one cell per column. Empty cells are filled from the "en" column, then
 * from the id, then with "[VALUE]". In the editor, the empty cells are collected into a report
 * that is logged once at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Norvaren.Localization
{
    [Serializable]
    public class LocalizationDataSerizlizable
    {
        /// <summary>
        /// Entry 0 is the header row; its key is not read.
        /// </summary>
        [SerializeField] List<SerializedStringKeyValuesPair> data = new List<SerializedStringKeyValuesPair>();

        public Dictionary<string, Dictionary<string, string>> GetLocaliztionData()
        {
            var stringBuilder = new StringBuilder();

            // An empty data list makes this index throw ArgumentOutOfRangeException.
            var langIds = data[0].value;
            // An empty cell takes the English value of its own row, from the "en" column.
            var enColumn = Array.IndexOf(langIds, "en");

            var localizationData = new Dictionary<string, Dictionary<string, string>>();
            for (int i = 1; i < data.Count; i++)
            {
                var item = data[i];
                string translateId = item.key;
                var itemTranslations = item.value;
                for (int j = 0; j < langIds.Length; j++)
                {
                    string langId = langIds[j];
                    // A column with an empty header gets no dictionary and none of its cells are
                    // read.
                    if(string.IsNullOrEmpty(langId))
                    {
                        //по идее мы не должны уходить сюда... по идее
                        continue;
                    }

                    string itemValue = "";

                    // A row shorter than the header counts its missing cells as empty. For
                    // example, with header ["en","ru"] and row "hp" -> ["Health"], the ru cell
                    // takes "Health".
                    if (j < itemTranslations.Length)
                    {
                        itemValue = itemTranslations[j];
                    }

                    if (string.IsNullOrEmpty(itemValue))
                    {
                        //if edit
                        if (Const.IS_EDITOR)
                            stringBuilder.AppendFormat("'{0}' | '{1}'", translateId, langId).AppendLine();

                        if(enColumn >= 0 && enColumn < itemTranslations.Length)
                        {
                            itemValue = itemTranslations[enColumn];
                        }

                        //если значения небыло и по аглицки
                        if(string.IsNullOrEmpty(itemValue))
                        {
                            //вывести в результат ключ
                            itemValue = translateId;

                            //если даже ключа нет
                            if (string.IsNullOrEmpty(itemValue))
                            {
                                itemValue = "[VALUE]";
                            }
                        }
                    }

                    // Kept by language, then by id, as SetLanguage and GetTranslate read it.
                    if (!localizationData.ContainsKey(langId)) localizationData.Add(langId, new Dictionary<string, string>());
                    localizationData[langId].Add(translateId, itemValue);
                }
                // Dictionary.Add throws on a duplicate id.
            }

            #region Log
            if (Const.IS_EDITOR)
            {
                bool hasMissingValues = stringBuilder.Length > 0;
                // The report title becomes the first line whether or not anything is missing.
                stringBuilder.Insert(0, "Localization report." + Environment.NewLine);

                if (hasMissingValues)
                {
                    //insert line after 1st line
                    int index = stringBuilder.ToString().IndexOf(Environment.NewLine);
                    stringBuilder.Insert(index, Environment.NewLine + "Not founded id's values ('langId' | 'id'):");
                    stringBuilder.AppendLine("-------------");

                    Debug.LogWarning(stringBuilder);
                }
                else
                {
                    stringBuilder.AppendLine("SUCCESS! (all id's is founded)");
                    Debug.Log(stringBuilder);
                }
            }
            #endregion

            return localizationData;
        }

        #region Serialized data struct

        [Serializable]
        public class SerializedStringKeyValuesPair
        {
            [SerializeField] public string key;
            [SerializeField] public string[] value;
        }

        #endregion
    }
}
