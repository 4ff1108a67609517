/*
 * Serializable record pairing a name with a language code, marked as a data model class for the
 * fault-tolerant XML serializer.
 */
namespace LorroTia.SelneRel.Logic
{
    using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

    using BusinessObjects;

    [System.Serializable]
    [DataModelClass]
    public class CostumerLanguage
    {
        public string Name { get; set; }

        public string LanguageCode { get; set; }
    }
}
