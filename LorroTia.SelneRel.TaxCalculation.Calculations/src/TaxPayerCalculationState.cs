/*
 * Collects everything one tax payer's calculation works with: the payer, its domicile, taxable
 * value and asset details, together with the result objects for the payer, domicile, details,
 * purchases and repartition. It also holds the asset year, domicile year, period in months and
 * canton, plus an active flag. Every property is settable and none carries logic.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System.Collections.Generic;
using TaxPayer = LorroTia.SelneRel.BusinessObjects.IncomeTaxPayer;

internal class TaxPayerCalculationState
{
    public IncomeTaxPayer TaxPayer { get; set; }
    public IncomeTaxPayerResult TaxPayerResult { get; set; }
    public IncomeDomicile Domicile { get; set; }
    public IncomeDomicileResult DomicileResult { get; set; }
    public bool IsActive { get; set; }
    public IncomeTaxableValue TaxableValue { get; set; }
    public IncomeDetailResult DetailResult { get; set; }
    public DetailPurchaseResult DetailPurchaseResult { get; set; }
    public int AssetYear { get; set; }
    public int DomicileYear { get; set; }
    public int PeriodMonths { get; set; }
    public IEnumerable<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>> AssetDetails { get; set; }
    public CantonType Canton { get; set; }

    public IncomeDomicileRepartitionIncomeResult RepartitionIncomeResult { get; set; }
}
