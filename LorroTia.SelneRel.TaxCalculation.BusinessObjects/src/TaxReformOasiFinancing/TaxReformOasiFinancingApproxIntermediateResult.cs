/*
 * An intermediate step of the approximation. It holds the canton deduction and its limited value,
 * the taxable federal and canton profits, the taxable capital, and the three rate-defining
 * amounts.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.TaxReformOasiFinancing
{
    public class TaxReformOasiFinancingApproxIntermediateResult
    {
        public decimal DeductionProfitCanton { get; set; }
        public decimal LimitedDeductionProfitCanton { get; set; }
        public decimal TaxableProfitFederal { get; set; }
        public decimal TaxableProfitCanton { get; set; }
        public decimal TaxableCapital { get; set; }
        public decimal RateDefProfitCanton { get; set; }
        public decimal RateDefProfitFederation { get; set; }
        public decimal RateDefCapital { get; set; }
    }
}
