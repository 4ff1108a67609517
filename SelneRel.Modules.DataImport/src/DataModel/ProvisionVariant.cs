using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// The provision analysis variant of the import file: only its family is imported.
    /// </summary>
    [DataModelClass]
    public class ProvisionVariant
    {
        public Family Family { get; set; }
    }
}
