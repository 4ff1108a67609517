/*
 * Picks the active language: the one named in the settings, else the current thread's UI culture,
 * else the first available language.
 */
using System.Linq;
using System.Threading;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Standard.Logic;

namespace LorroTia.SelneRel.Logic
{
    public class ActiveLanguageConfiguration : LanguageConfiguration
    {
        public static Language GetActiveLanguage()
        {
            var language = GetLanguageFromKey(SelneRelSettings.Instance.Language) ?? GetLanguageFromKey(Thread.CurrentThread.CurrentUICulture.Name);

            if (language == null)
            {
                // First throws InvalidOperationException when no language is available at all.
                language = GetAvailableLanguages().First();
            }

            return language;
        }

        internal static void Reset()
        {
            availableLanguages = null;
        }
    }
}
