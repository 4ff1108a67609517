/*
 * One adult's yearly gross wages, thirteenth-wage flag and social deduction percentage, all
 * non-nullable, unlike in WagesDto.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    public class GrossWagesAndSocialDeductionsResult
    {
        public decimal GrossWagesYearly { get; set; }
        public bool HasThirteenthMonthsWages { get; set; }
        public decimal PercentageOfSocialDeductions { get; set; }
    }
}
