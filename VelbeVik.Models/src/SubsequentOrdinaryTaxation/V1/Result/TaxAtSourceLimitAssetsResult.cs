/*
 * An asset limit amount, with a flag and an amount for any social deduction considered.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    public class TaxAtSourceLimitAssetsResult
    {
        public decimal Amount { get; set; }
        public bool IsConsideringSocialDeduction { get; set; }
        public decimal SocialDeduction { get; set; }
    }
}
