/*
 * Extends the TaxInputBase input of IncomeDetailVarious with a purchase detail, its result, the
 * tax payer and a second purchase result.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

internal class PurchaseDetailModel : TaxInputBase<IncomeDetailVarious>
{
    public IncomeDetailPurchase PurchaseDetail { get; set; }
    public DetailPurchaseResult PurchaseResult { get; set; }
    public IncomeTaxPayer TaxPayer { get; set; }
    public DetailPurchaseResult SecondPurchaseResult { get; set; }
}
