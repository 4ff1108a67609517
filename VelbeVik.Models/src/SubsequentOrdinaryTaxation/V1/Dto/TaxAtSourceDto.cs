/*
 * Tax-at-source input: flags for whether a calculation and a monthly calculation are needed,
 * optional known amounts for each adult, and each adult's tariff and wage details.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class TaxAtSourceDto
    {
        public bool IsTaxCalculationRequired { get; set; }
        public bool IsTaxCalculationMonthlyRequired { get; set; }
        public decimal? TaxAtSourceAmountLeading { get; set; }
        public decimal? TaxAtSourceAmountSecond { get; set; }
        public TaxAtSourcePersonDto TaxAtSourceLeading { get; set; }
        public TaxAtSourcePersonDto TaxAtSourceSecond { get; set; }
    }
}
