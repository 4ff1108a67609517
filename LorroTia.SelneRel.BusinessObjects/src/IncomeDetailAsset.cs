using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents an income detail assets that will be linked to income details.
    /// </summary>
    [System.Serializable]
    public class IncomeDetailAsset : IncomeDetailObjectBase, IBusinessObject
    {
        /// <summary>
        /// Type of the asset.
        /// </summary>
        [ExportableValue("assetType", ExportableEnumKey = "assetTypeCode")]
        public AssetType AssetType { get; set; }

        /// <summary>
        /// Description of the asset.
        /// </summary>
        [ExportableValue("description")]
        public string Description { get; set; }

        /// <summary>
        /// Value of the asset.
        /// </summary>
        [ExportableValue("value")]
        public decimal Value { get; set; }

        /// <summary>
        /// Income of the asset.
        /// </summary>
        [ExportableValue("income")]
        public decimal Income { get; set; }

        /// <summary>
        /// Costs of the asset.
        /// </summary>
        [ExportableValue("costs")]
        public decimal Costs { get; set; }

        /// <summary>
        /// Leading share of participation.
        /// </summary>
        [ExportableValue("participationPart")]
        public decimal ParticipationPart { get; set; }

        /// <summary>
        /// Flag wheter the asset is a business asset.
        /// </summary>
        [ExportableValue("isBusinessAsset")]
        public bool IsBusinessAsset { get; set; }

        /// <summary>
        /// Flag wheter the asset is a stock value.
        /// </summary>
        [ExportableValue("isStockExchangeCH")]
        public bool IsCH { get; set; }
    }
}
