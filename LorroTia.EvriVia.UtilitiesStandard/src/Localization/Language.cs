namespace LorroTia.EvriVia.UtilitiesStandard.Localization
{
    using System;
    using System.Globalization;

    /// <summary>
    /// A language the program offers: its display Name, its culture name (LanguageCode, "de-CH")
    /// and its ShortName ("de").
    /// </summary>
    [Serializable]
    public class Language
    {
        public string Name { get; set; }

        public string LanguageCode { get; set; }

        public string ShortName { get; set; }

        public CultureInfo GetCultureInfo()
        {
            return CultureInfo.GetCultureInfo(this.LanguageCode);
        }
    }
}
