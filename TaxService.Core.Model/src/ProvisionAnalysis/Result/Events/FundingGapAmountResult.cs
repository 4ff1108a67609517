/*
 * Flags whether a gap exists and gives its size as capital and pension.
 */
namespace TaxService.Core.Model.ProvisionAnalysis.Result.Events
{
    public class FundingGapAmountResult
    {
        public bool HasGap { get; set; }
        public decimal Capital { get; set; }
        public decimal Pension { get; set; }
    }
}
