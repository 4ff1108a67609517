/*
 * Summarises a comparison: the total trustee fees, ordinary taxes and tax at source each as a
 * total and an average, and the advantage of ordinary taxes as a total and an average.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    public class FutureDevelopmentComparisonResult
    {
        public decimal FeesTrusteeTotal { get; set; }
        public decimal OrdinaryTaxesTotal { get; set; }
        public decimal OrdinaryTaxesAverage { get; set; }
        public decimal TaxAtSourceTotal { get; set; }
        public decimal TaxAtSourceAverage { get; set; }
        public decimal AdvantageOrdinaryTaxesTotal { get; set; }
        public decimal AdvantageOrdinaryTaxesAverage { get; set; }
    }
}
