/*
 * One year's result: trustee fees, the ordinary-tax advantage, and the full tax-at-source and
 * ordinary-tax results for that year.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    public class YearResult
    {
        public int Year { get; set; }
        public decimal FeesTrustee { get; set; }
        public decimal AdvantageOrdinaryTax { get; set; }

        public TaxAtSourceResult TaxAtSourceResult { get; set; }
        public OrdinaryTaxResult OrdinaryTaxResult { get; set; }
    }
}
