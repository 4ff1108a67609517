using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The partnership of the family in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum PartnershipType
    {
        Single,
        Marriage,
        Registered,
        Concubinage,
        Separated
    }
}
