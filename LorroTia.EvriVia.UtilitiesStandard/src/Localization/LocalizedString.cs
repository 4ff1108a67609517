namespace LorroTia.EvriVia.UtilitiesStandard.Localization
{
    using System;
    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

    /// <summary>
    /// A text in one language; LanguageCode is a culture name such as "de-CH".
    /// </summary>
    [Serializable]
    [DataModelClass]
    public class LocalizedString
    {
        public string LanguageCode { get; set; }

        public string Text { get; set; }
    }
}
