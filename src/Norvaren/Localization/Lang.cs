namespace Norvaren.Localization
{
    /// <summary>
    /// A game language. The lower-case name is the language code in the localization data.
    /// </summary>
    public enum Lang
    {
        EN,
        RU,
    }
}
