namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Comparison
{
    /// <summary>
    /// Shared comparison entry. Rank and difference are nullable so they can be left out, for
    /// example when there is no reference domicile.
    /// </summary>
    public class IncomeAssetComparisonDomicileResultBaseV1 : IncomeAssetCalculationResultV1
    {
        /// <summary>
        /// Rank of comparison result for this domicile
        /// </summary>
        public int? Rank { get; set; }

        /// <summary>
        /// Difference in total tax to reference domicile
        /// </summary>
        public decimal? DifferenceTotalToReferenceDomicile { get; set; }
    }
}
