/*
 * Holds the permit C year, which is not nullable here unlike in the input, and each adult's wages
 * and social-deduction percentage.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    public class FutureDevelopmentResult
    {
        public int PermitCFromYear { get; set; }
        public GrossWagesAndSocialDeductionsResult GrossWagesAndSocialDeductionsLeading { get; set; }
        public GrossWagesAndSocialDeductionsResult GrossWagesAndSocialDeductionsSecond { get; set; }
    }
}
