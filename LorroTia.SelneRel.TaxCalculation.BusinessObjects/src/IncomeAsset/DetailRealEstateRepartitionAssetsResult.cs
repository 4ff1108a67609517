/*
 * Taxable property value with optional purchase and sell values that stay null when unset;
 * referenced by DetailRealEstateResult.RepartitionAssets.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    public class DetailRealEstateRepartitionAssetsResult
    {
        public decimal TaxablePropertyValue { get; set; }
        public decimal? PurchaseValue { get; set; }
        public decimal? SellValue { get; set; }
    }
}
