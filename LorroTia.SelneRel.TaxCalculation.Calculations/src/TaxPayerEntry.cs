/*
 * Pairs a sale's taxpayer with the result record built for that taxpayer.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;

internal class TaxPayerEntry
{
    public RealestateSaleTaxPayer TaxPayer { get; set; }

    public RealestateSaleTaxPayerResult TaxPayerOutcome { get; set; }
}
