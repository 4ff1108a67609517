using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;
using LorroTia.SelneRel.Modules.DataImport.Properties;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represent a dossier during data transfer logic.
    /// </summary>
    [DataModelVersion(104)]
    [DataModelClass]
    public class Dossier
    {
        /// <summary>
        /// Gets or sets the data version.
        /// </summary>
        [DataModelRequired]
        [DataModelCurrentVersion]
        public int Version { get; set; }
        /// <summary>
        /// Gets or sets the income variant.
        /// </summary>
        public IncomeVariant IncomeVariant { get; set; }
        /// <summary>
        /// Gets or sets the provision variant.
        /// </summary>
        [DataModelValidFromVersion(104)]
        public ProvisionVariant ProvisionVariant { get; set; }
        /// <summary>
        /// Gets or sets additional data for the dossier.
        /// </summary>
        [DataModelValidFromVersion(104)]
        public AdditionalDossierData AdditionalDossierData { get; set; }
    }
}
