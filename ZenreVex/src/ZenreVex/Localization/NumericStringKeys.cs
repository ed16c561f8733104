namespace ZenreVex.Localization
{
    /// <summary>The words whose ending follows a number (LanguageHelper.GetNumericSuffix).</summary>
    public enum NumericStringKeys
    {
        /// <summary>"Last" (Properties.Common.LastRoot) before a count.</summary>
        Last,

        /// <summary>"month" (Properties.Common.MonthRoot) after a count.</summary>
        Months
    }
}
