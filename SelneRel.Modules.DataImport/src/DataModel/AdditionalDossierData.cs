using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;
using LorroTia.SelneRel.Modules.DataImport.Properties;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents additional dossier data for every calculation.
    /// </summary>
    [DataModelClass]
    public class AdditionalDossierData
    {
        /// <summary>
        /// Gets or sets the caller ID.
        /// </summary>
        public string CallerId { get; set; }

        /// <summary>
        /// Gets or sets the caller product version.
        /// </summary>
        public string CallerProductVersion { get; set; }

        /// <summary>
        /// Gets or sets the customer ID.
        /// </summary>
        public string CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the module type which should be loaded on start.
        /// </summary>
        public ModuleType ModuleToLoadOnStart { get; set; }
    }
}
