/*
 * Holds one real estate asset under an AssetsDetail: commercial value, liquidation type, yearly
 * rental income and expenses, and an optional sell date.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.BusinessObjects.Provision.Assets
{
    [Serializable]
    public class AssetRealEstate : IBusinessObject
    {
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
        public int AssetsDetailId { get; set; }
        [ExportableValue("Description")]
        public string Description { get; set; }
        [ExportableValue("commercialPropertyValue")]
        public decimal CommercialPropertyValue { get; set; }
        /// <summary>
        /// Exported as liquidationType with liquidationTypeCode as its enum key, the same pair
        /// AssetSecurity uses.
        /// </summary>
        [ExportableValue("liquidationType", ExportableEnumKey = "liquidationTypeCode")]
        public LiquidationType Liquidation { get; set; }
        [ExportableValue("annualRentalIncome")]
        public decimal AnnualRentalIncome { get; set; }
        [ExportableValue("annualExpenses")]
        public decimal AnnualExpenses { get; set; }
        [ExportableValue("sellDate")]
        public DateTime? SellDate { get; set; }
    }
}
