using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects
{
    /// <summary>
    /// Represents an income detail business that will be linked to income details.
    /// </summary>
    [System.Serializable]
    public class IncomeDetailBusiness : IncomeDetailObjectBase, IBusinessObject
    {
        /// <summary>
        /// Description of the business.
        /// </summary>
        [ExportableValue("description")]
        public string Description { get; set; }

        /// <summary>
        /// Start date of the business.
        /// </summary>
        [ExportableValue("startDate")]
        public System.DateTime? StartDate { get; set; }

        /// <summary>
        /// End date of the business.
        /// </summary>
        [ExportableValue("endDate")]
        public System.DateTime? EndDate { get; set; }

        /// <summary>
        /// Inventory of the business.
        /// </summary>
        public decimal Assets { get; set; }

        /// <summary>
        /// Profit of the business.
        /// </summary>
        [ExportableValue("profit")]
        public decimal Profit { get; set; }

        /// <summary>
        /// Type of the business.
        /// </summary>
        [LorroTia.SelneRel.BusinessObjects.Export.ExportableValue("businessType", ExportableEnumKey = "businessTypeCode")]
        public BusinessType BusinessType { get; set; }

        /// <summary>
        /// Rate of return on equity.
        /// </summary>
        [ExportableValue("rateOfReturnOnEquity")]
        public decimal? RateOfReturnOnEquity { get; set; }

        /// <summary>
        /// Interests on debts.
        /// </summary>
        [ExportableValue("interestsOnDebts")]
        public decimal InterestsOnDebts { get; set; }

        /// <summary>
        /// Borrowed capital.
        /// </summary>
        public decimal OutsideCapital { get; set; }

        /// <summary>
        /// Initial balance.
        /// </summary>
        public decimal? OpeningBalance { get; set; }

        /// <summary>
        /// Liquidation balance.
        /// </summary>
        public decimal? LiquidationBalance { get; set; }

        /// <summary>
        /// Borrowed capital for Liquidation.
        /// </summary>
        public decimal? OutsideCapitalLiquidation { get; set; }

        /// <summary>
        /// Flag wheter the asset is a business asset.
        /// </summary>
        [ExportableValue("isLeading")]
        public bool IsLeading { get; set; }

        /// <summary>
        /// Flag wheter the asset is a business asset.
        /// </summary>
        [ExportableValue("isMain")]
        public bool IsMain { get; set; }

        /// <summary>
        /// Flag wheter the asset has lob.
        /// </summary>
        [ExportableValue("hasLob")]
        public bool HasLob { get; set; }
    }
}
