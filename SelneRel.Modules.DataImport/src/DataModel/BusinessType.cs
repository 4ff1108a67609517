using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The legal form of a business in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum BusinessType
    {
        SoleProprietorship,
        CollectiveCompany,
        // The Vaud barcode importer's business entries name the amount they carry (assets or profit).
        Assets,
        Profit
    }
}
