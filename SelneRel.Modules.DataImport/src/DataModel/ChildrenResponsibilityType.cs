using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The share of a parent in the care of a child in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum ChildrenResponsibilityType
    {
        Full,
        Half,
        Mixed,
        None
    }
}
