/*
 * Domicile comparison result that identifies the municipality by FSO number rather than by a
 * client-supplied ID.
 */
namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Comparison
{
    public class IncomeAssetComparisonDomicileFsoResultV1 : IncomeAssetComparisonDomicileResultBaseV1
    {
        /// <summary>
        /// FSO-number of municipality
        /// </summary>
        public int Fso { get; set; }
    }
}
