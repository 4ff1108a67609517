/*
 * One domicile's gain tax result, extended with an optional rank and difference to the reference
 * domicile.
 */
namespace TaxService.Core.Model.RealEstateGain.V1.Result
{
    public class RealEstateGainTaxComparisonDomicileResultV1 : RealEstateGainTaxResultV1
    {
        public int? Rank { get; set; }
        public decimal? DifferenceTotalToReferenceDomicile { get; set; }
    }
}
