using System.ComponentModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.DataImport.DataModel
{
    /// <summary>
    /// Represents an income detail for a specific asset.
    /// </summary>
    [DataModelClass]
    public class IncomeDetailAsset
    {
        /// <summary>
        /// Gets or sets the asset type.
        /// </summary>
        public AssetType AssetType { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// Gets or sets the value of the asset.
        /// </summary>
        public decimal Value { get; set; }
        /// <summary>
        /// Gets or sets the income of the asset.
        /// </summary>
        public decimal Income { get; set; }
        /// <summary>
        /// Gets or sets additional costs.
        /// </summary>
        public decimal Costs { get; set; }
        /// <summary>
        /// Gets or sets the participation part of the asset.
        /// </summary>
        public decimal ParticipationPart { get; set; }
        /// <summary>
        /// Gets or sets if an asset is an business asset.
        /// </summary>
        public bool IsBusinessAsset { get; set; }
    }
}
