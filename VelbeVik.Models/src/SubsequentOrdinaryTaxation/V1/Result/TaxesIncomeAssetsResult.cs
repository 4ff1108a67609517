/*
 * One tax level's combined income-and-assets tax, along with its income part and its asset part.
 */
namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result
{
    public class TaxesIncomeAssetsResult
    {
        public decimal TaxesIncomeAssets { get; set; }
        public decimal TaxesIncome { get; set; }
        public decimal TaxesAssets { get; set; }
    }
}
