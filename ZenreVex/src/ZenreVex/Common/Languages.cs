using System.Globalization;
using ZenreVex.Localization;

namespace ZenreVex.Common
{
    /// <summary>The languages of the program's texts, named as the language list shows them.</summary>
    public enum Languages
    {
        English,
        Русский
    }

    public static class LanguageHelper
    {
        /// <summary>The language of the system's culture: Russian for Russian, English otherwise.</summary>
        public static Languages GetDefaultLanguage()
        {
            return CultureInfo.InstalledUICulture.TwoLetterISOLanguageName == "ru" ? Languages.Русский : Languages.English;
        }

        /// <summary>
        /// Before the program loads: the language chosen in the settings becomes the culture of every thread the program
        /// starts (the loader's, the import's), as the application gives it to its main thread.
        /// </summary>
        public static void OnPreviewApplicatonLoading()
        {
            var customLanguage = ZenreVex.Config.ConfigLanguage.I.CustomLanguage;
            // Without a chosen language, the threads keep the system's culture.
            if (!customLanguage.HasValue)
                return;

            // Any value but English maps to Russian.
            var culture = new CultureInfo(customLanguage.Value == Languages.English ? "en-US" : "ru");
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }

        /// <summary>The ending of the word's root (Properties.Common.LastRoot, MonthRoot) that agrees with the number in the language.</summary>
        public static string GetNumericSuffix(int number, NumericStringKeys key, Languages language)
        {
            if (language == Languages.English)
                return key == NumericStringKeys.Months && number != 1 ? "s" : string.Empty;

            // Russian: one (1, 21, ...), few (2-4, 22-24, ...), many (the rest, 11-14 among them)
            int lastTwo = System.Math.Abs(number) % 100, last = lastTwo % 10;
            // For 121, lastTwo is 21 and last is 1, which gives one; 111 has lastTwo 11, which
            // gives many.
            bool one = last == 1 && lastTwo != 11;
            bool few = last >= 2 && last <= 4 && (lastTwo < 12 || lastTwo > 14);
            switch (key)
            {
                case NumericStringKeys.Last:
                    return one ? "ий" : "ие";
                default:
                    // Other keys give no ending for 1, "а" for 3 and "ев" for 5; Last has only the
                    // one/other pair.
                    return one ? string.Empty : few ? "а" : "ев";
            }
        }
    }
}
