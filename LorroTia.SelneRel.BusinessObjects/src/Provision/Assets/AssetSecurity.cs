/*
 * Holds one security asset under an AssetsDetail: existing capital, liquidation type, yearly
 * contribution without risk, interest rate and an optional liquidation date.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Assets
{
    [Serializable]
    public class AssetSecurity : IBusinessObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        public int AssetsDetailId { get; set; }
        [ExportableValue("description")]
        public string Description { get; set; }
        /// <summary>
        /// Only this property and AssetsDetailId lack export attributes. A null reporting date
        /// means none was given.
        /// </summary>
        public DateTime? ReportingDate { get; set; }
        [ExportableValue("existingCapital")]
        public decimal ExistingCapital { get; set; }
        [ExportableValue("liquidationType", ExportableEnumKey = "liquidationTypeCode")]
        public LiquidationType Liquidation { get; set; }
        [ExportableValue("annualContributionWithoutRisk")]
        public decimal AnnualContributionWithoutRisk { get; set; }
        [ExportableValue("interestRate")]
        public decimal InterestRate { get; set; }
        /// <summary>
        /// Nullable, unlike the amounts above, which default to zero.
        /// </summary>
        [ExportableValue("liquidationDate")]
        public DateTime? LiquidationDate { get; set; }
    }
}
