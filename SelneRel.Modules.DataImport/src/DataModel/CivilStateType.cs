using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The civil state of a person in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum CivilStateType
    {
        Single,
        Married,
        Regpartnership,
        Divorced,
        Widowed
    }
}
