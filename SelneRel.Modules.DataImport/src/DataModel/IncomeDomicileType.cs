using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The kind of a tax domicile in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum IncomeDomicileType
    {
        Main,
        RealEstate,
        Business
    }
}
