using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The tax tariff in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum TariffType
    {
        Normal,
        Reduced
    }
}
