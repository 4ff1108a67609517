using System;
using System.Globalization;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Common
{
    /// <summary>
    /// Helper for language
    /// </summary>
    public static class LanguageUtils
    {
        /// <summary>
        /// en US culture
        /// </summary>
        private const string CultureENCH = "en-US";

        /// <summary>
        /// de CH culture
        /// </summary>
        private const string CultureDECH = "de-CH";

        /// <summary>
        /// fr CH culture
        /// </summary>
        private const string CultureFRCH = "fr-CH";

        /// <summary>
        /// it CH culture
        /// </summary>
        private const string CultureITCH = "it-CH";

        /// <summary>
        /// Gets culture info from language
        /// </summary>
        /// <param name="language">The language.</param>
        /// <returns><see cref="CultureInfo"/></returns>
        public static CultureInfo GetCulture(Language language)
        {
            // English maps to en-US, not a Swiss culture, although the constant name suggests
            // otherwise.
            switch (language)
            {
                case Language.English:
                    return new CultureInfo(CultureENCH);
                case Language.German:
                    return new CultureInfo(CultureDECH);
                case Language.French:
                    return new CultureInfo(CultureFRCH);
                case Language.Italian:
                    return new CultureInfo(CultureITCH);
            }

            // Unknown language values fall back to English rather than throwing.
            return new CultureInfo(CultureENCH);
        }

        /// <summary>
        /// Gets the language.
        /// </summary>
        /// <param name="cultureInfo">The culture info.</param>
        /// <returns>The language.</returns>
        /// <exception cref="System.ArgumentNullException">cultureInfo</exception>
        public static Language GetLanguage(CultureInfo cultureInfo)
        {
            if (cultureInfo == null)
            {
                throw new ArgumentNullException(nameof(cultureInfo));
            }

            // The comparison is ordinal and case-sensitive on the exact culture name, so "de-DE",
            // "de" or a differently cased name all end in English.
            if (string.Equals(cultureInfo.Name, CultureENCH))
            {
                return Language.English;
            }

            if (string.Equals(cultureInfo.Name, CultureDECH))
            {
                return Language.German;
            }

            if (string.Equals(cultureInfo.Name, CultureFRCH))
            {
                return Language.French;
            }

            if (string.Equals(cultureInfo.Name, CultureITCH))
            {
                return Language.Italian;
            }

            // Any unlisted culture maps to English, mirroring the fallback in GetCulture.
            return Language.English;
        }
    }
}
