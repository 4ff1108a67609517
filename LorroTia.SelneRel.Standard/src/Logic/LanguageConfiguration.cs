using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;

namespace LorroTia.SelneRel.Standard.Logic
{
    /// <summary>
    /// The languages the program offers: German, French, Italian and English. The program's
    /// subclass adds the active language.
    /// </summary>
    public class LanguageConfiguration
    {
        /// <summary>
        /// Built on first use; a subclass may clear it to have it built again.
        /// </summary>
        protected static IList<Language> availableLanguages;

        public static IEnumerable<Language> AvailableLanguages => GetAvailableLanguages();

        public static IEnumerable<Language> GetAvailableLanguages()
        {
            return availableLanguages ?? (availableLanguages = new List<Language>
            {
                new Language { Name = "Deutsch", LanguageCode = "de-CH", ShortName = "de" },
                new Language { Name = "Français", LanguageCode = "fr-CH", ShortName = "fr" },
                new Language { Name = "Italiano", LanguageCode = "it-CH", ShortName = "it" },
                new Language { Name = "English", LanguageCode = "en-US", ShortName = "en" }
            });
        }

        /// <summary>
        /// The language whose culture name ("fr-CH") or short name ("fr") is the key, ignoring case;
        /// null for any other key.
        /// </summary>
        public static Language GetLanguageFromKey(string key)
        {
            return GetAvailableLanguages().FirstOrDefault(language =>
                string.Equals(language.LanguageCode, key, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(language.ShortName, key, StringComparison.OrdinalIgnoreCase));
        }
    }
}
