/*
 * Bundles a tax payer and its result so they travel as one argument; both properties just read and
 * write their backing fields.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;

internal class TaxPayerHolder
{
    private ProfitCapitalTaxPayerResult resultP2;
    private ProfitCapitalTaxPayer profitCapitalTaxPayerp2;

    public ProfitCapitalTaxPayerResult TaxPayerResult { get => resultP2; set => resultP2 = value; }
    public ProfitCapitalTaxPayer TaxPayer { get => profitCapitalTaxPayerp2; set => profitCapitalTaxPayerp2 = value; }

}
