/*
 * The output of the approximation. It has the same eight figures as the intermediate result,
 * listed in a different order.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.TaxReformOasiFinancing
{
    public class TaxReformOasiFinancingApproxResult
    {
        public decimal TaxableProfitFederal { get; set;}
        public decimal TaxableProfitCanton { get; set; }
        public decimal LimitedDeductionProfitCanton { get; set; }
        public decimal DeductionProfitCanton { get; set; }
        public decimal TaxableCapital { get; set; }
        public decimal RateDefProfitCanton { get; set; }
        public decimal RateDefProfitFederation { get; set; }
        public decimal RateDefCapital { get; set; }
    }
}
