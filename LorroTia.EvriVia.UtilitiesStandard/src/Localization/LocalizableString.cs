namespace LorroTia.EvriVia.UtilitiesStandard.Localization
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;
    using System.Collections.Generic;

    /// <summary>
    /// One text in several languages; DataModelSerializer reads and writes it (the product descriptions
    /// of 035's Options.xml).
    /// </summary>
    [Serializable]
    [DataModelClass]
    public class LocalizableString
    {
        public LocalizableStringList LocalizedStrings { get; set; } = new LocalizableStringList();

        /// <summary>
        /// A text with the same default text for each of the languages.
        /// </summary>
        public static LocalizableString CreateAndInitializeWithDefaultText(IEnumerable<Language> languages, string defaultText)
        {
            LocalizableString result = new LocalizableString();
            if (languages != null)
            {
                foreach (Language language in languages)
                {
                    result.LocalizedStrings.Add(new LocalizedString { LanguageCode = language.LanguageCode, Text = defaultText });
                }
            }

            return result;
        }

        /// <summary>
        /// The text in the current UI language (see LanguageHelper.GetText).
        /// </summary>
        public string GetText()
        {
            return LanguageHelper.GetText(this);
        }

        /// <summary>
        /// The text for the language code (see LanguageHelper.GetText).
        /// </summary>
        public string GetText(string languageCode)
        {
            return LanguageHelper.GetText(this, languageCode);
        }
    }
}
