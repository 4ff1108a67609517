using System;
using System.Globalization;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Standard.Logic;

namespace LorroTia.SelneRel.Standard.Notification.Helper
{
    /// <summary>
    /// Builds a message in every available language from a resource text, which is read once
    /// under each language's UI culture.
    /// </summary>
    public static class MultiLanguageHelper
    {
        public static LocalizableString GetMultiLanguageMessage(Func<string> resourceText)
        {
            return GetFormattedMultiLanguageMessage(resourceText);
        }

        /// <summary>
        /// As <see cref="GetMultiLanguageMessage"/>, with the arguments formatted into each text.
        /// </summary>
        public static LocalizableString GetFormattedMultiLanguageMessage(Func<string> resourceFormat, params object[] args)
        {
            if (resourceFormat == null) throw new ArgumentNullException(nameof(resourceFormat));

            var message = new LocalizableString();
            foreach (Language language in LanguageConfiguration.GetAvailableLanguages())
            {
                CultureInfo culture = language.GetCultureInfo();
                using (new TemporaryLanguageSwitcher(culture))
                {
                    string text = resourceFormat();
                    message.LocalizedStrings.Add(new LocalizedString
                    {
                        LanguageCode = language.LanguageCode,
                        Text = args.Length == 0 ? text : string.Format(culture, text, args)
                    });
                }
            }

            return message;
        }
    }
}
