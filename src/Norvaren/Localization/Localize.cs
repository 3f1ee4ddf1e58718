/*
 * Static shortcuts that forward to the LocalizationManager singleton. Translations need the
 * manager's Awake to have run, because that is where the controller gets its language dictionary.
 */
namespace Norvaren.Localization
{
    /// <summary>
    /// Set and get translations for target controls
    /// </summary>
    public class Localize
    {
        public static string Get(string id) { return GameObjectSingleton<LocalizationManager>.Inst.GetTranslate(id); }
        public static string Get(string id, params object[] args) { return GameObjectSingleton<LocalizationManager>.Inst.GetTranslate(id, args); }

        public static LocalizationAdapter AddRuntimeAdapter(LocalizationAdapter adapter)
        {
            return GameObjectSingleton<LocalizationManager>.Inst.AddRuntimeAdapter(adapter);
        }
    }
}
