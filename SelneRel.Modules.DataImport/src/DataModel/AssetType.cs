using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The kind of an asset in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum AssetType
    {
        Misc,
        Participation,
        Account,
        Savings,
        LifeInsurance,
        Securities,
        UndistributedInheritance,
        Vehicles,
        Usufruct,
        // The asset lines of the Vaud barcode importer's table (VaudTaxImporter.LoadAssetsCollection).
        Total
    }
}
