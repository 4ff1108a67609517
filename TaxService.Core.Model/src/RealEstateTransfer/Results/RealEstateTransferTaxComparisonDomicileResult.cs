/*
 * One domicile in a transfer tax comparison, with an optional rank and difference to the reference
 * domicile.
 */
namespace TaxService.Core.Model.RealEstateTransfer.Results
{
    public class RealEstateTransferTaxComparisonDomicileResult : RealEstateTransferTaxCalculationResult
    {
        public int? Rank { get; set; }
        public decimal? DifferenceTotalToReferenceDomicile { get; set; }
    }
}
