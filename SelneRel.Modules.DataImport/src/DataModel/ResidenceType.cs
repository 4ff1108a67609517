using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The whether the family rents or owns its home in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum ResidenceType
    {
        Tenant,
        Owner
    }
}
