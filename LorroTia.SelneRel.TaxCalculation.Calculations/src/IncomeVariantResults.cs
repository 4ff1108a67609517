/*
 * Bundles one variant result with two intermediate tax payer results, so that all three can be
 * passed around together as a single mutable object.
 */
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults;

internal class IncomeVariantResults
{
    public IncomeVariantResult VariantResult { get; set; }
    public IntermediateIncomeTaxPayerResult IntermediateResult { get; set; }
    public IntermediateIncomeTaxPayerResult SecondIntermediateResult { get; set; }
}
