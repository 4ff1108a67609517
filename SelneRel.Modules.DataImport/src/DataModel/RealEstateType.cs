using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The kind of a real estate in the import file; the members are written by name.
    /// </summary>
    [DataModelEnum]
    public enum RealEstateType
    {
        Appartment,
        ApartmentBuilding,
        Business,
        FamilyHome,
        Misc,
        Usufructuary,
        AgriculturalBuilding
    }
}
