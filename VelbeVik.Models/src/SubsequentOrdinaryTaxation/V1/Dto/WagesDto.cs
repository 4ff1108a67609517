/*
 * Yearly gross wages and a thirteenth-wage flag, both nullable, so either may be absent.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    public class WagesDto
    {
        public decimal? GrossWagesYearly { get; set; }
        public bool? HasThirteenthMonthsWages { get; set; }
    }
}
