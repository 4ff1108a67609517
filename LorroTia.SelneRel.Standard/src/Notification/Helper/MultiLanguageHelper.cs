using System;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Standard.Logic;

namespace LorroTia.SelneRel.Standard.Notification.Helper
{
    /// <summary>
    /// Builds a message in every available language by reading the resource text once under each
    /// language's UI culture, so a notification can be shown later in whatever language is active.
    /// </summary>
    public static class MultiLanguageHelper
    {
        public static LocalizableString GetMultiLanguageMessage(Func<string> resourceText)
        {
            return GetFormattedMultiLanguageMessage(resourceText);
        }

        /// <summary>
        /// As <see cref="GetMultiLanguageMessage"/>, with the arguments formatted into each text;
        /// arguments given as <see cref="Func{String}"/> are read in each language as well.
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
                    object[] values = args.Select(arg => arg is Func<string> argText ? argText() : arg).ToArray();
                    message.LocalizedStrings.Add(new LocalizedString
                    {
                        LanguageCode = language.LanguageCode,
                        Text = values.Length == 0 ? text : string.Format(culture, text, values)
                    });
                }
            }

            return message;
        }
    }
}
