/*
 * The total tax at source, plus one person result each for the leading and the second adult.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    public class TaxAtSourceResult
    {
        public decimal TaxesTotal { get; set; }
        public TaxAtSourcePersonResult TaxAtSourceLeadingResult { get; set; }
        public TaxAtSourcePersonResult TaxAtSourceSecondResult { get; set; }
    }
}
