/*
 * Pairs a taxable value result with an optional amount that may be null.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

internal class TaxableValueHolder
{
    public IncomeTaxableValueResult TaxableValueResult { get; set; }
    public decimal? OptionalAmount { get; set; }
}
