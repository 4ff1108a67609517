using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The gender of a person in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum GenderType
    {
        Male,
        Female
    }
}
