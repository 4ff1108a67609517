namespace LorroTia.EvriVia.UtilitiesStandard.Localization
{
    using System;

    /// <summary>
    /// A text in one language; LanguageCode is a culture name such as "de-CH".
    /// </summary>
    [Serializable]
    public class LocalizedString
    {
        public string LanguageCode { get; set; }

        public string Text { get; set; }
    }
}
