namespace LorroTia.EvriVia.UtilitiesStandard.Localization
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public static class LanguageHelper
    {
        /// <summary>
        /// The text in the current UI language.
        /// </summary>
        public static string GetText(LocalizableString localizableString)
        {
            return GetText(localizableString, CultureInfo.CurrentUICulture.Name);
        }

        /// <summary>
        /// The text whose language code equals languageCode (ignoring case), else the first with
        /// the same language ("de" for "de-CH"), else the first non-empty one; null when there is
        /// none.
        /// </summary>
        public static string GetText(LocalizableString localizableString, string languageCode)
        {
            IList<LocalizedString> texts = localizableString?.LocalizedStrings;
            if (texts == null || texts.Count == 0)
            {
                return null;
            }

            string language = GetLanguagePart(languageCode);
            LocalizedString match = texts.FirstOrDefault(t => string.Equals(t.LanguageCode, languageCode, StringComparison.OrdinalIgnoreCase))
                ?? texts.FirstOrDefault(t => string.Equals(GetLanguagePart(t.LanguageCode), language, StringComparison.OrdinalIgnoreCase))
                ?? texts.FirstOrDefault(t => !string.IsNullOrEmpty(t.Text));
            return match?.Text;
        }

        /// <summary>
        /// Removes the texts of languages that are not available and adds a text, defaultText,
        /// for each available language that has none.
        /// </summary>
        public static void CleanupLanguages(LocalizableString localizableString, IEnumerable<Language> availableLanguages, string defaultText)
        {
            if (localizableString == null)
            {
                throw new ArgumentNullException(nameof(localizableString));
            }

            List<Language> languages = (availableLanguages ?? Enumerable.Empty<Language>()).ToList();
            if (localizableString.LocalizedStrings == null)
            {
                localizableString.LocalizedStrings = new LocalizableStringList();
            }

            LocalizableStringList texts = localizableString.LocalizedStrings;
            foreach (LocalizedString text in texts.Where(t => !languages.Any(l => string.Equals(l.LanguageCode, t.LanguageCode, StringComparison.OrdinalIgnoreCase))).ToList())
            {
                texts.Remove(text);
            }

            foreach (Language language in languages.Where(l => !texts.Any(t => string.Equals(l.LanguageCode, t.LanguageCode, StringComparison.OrdinalIgnoreCase))))
            {
                texts.Add(new LocalizedString { LanguageCode = language.LanguageCode, Text = defaultText });
            }
        }

        private static string GetLanguagePart(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode))
            {
                return languageCode;
            }

            int separator = languageCode.IndexOf('-');
            return separator < 0 ? languageCode : languageCode.Substring(0, separator);
        }
    }
}
