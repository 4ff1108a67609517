/*
 * Extends the ZIP-and-city calculation parameters with a filter. The filter is nullable, so
 * leaving it out of a request keeps it null rather than taking the enum's first value.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Comparison
{
    public class IncomeAssetComparisonCantonParamsV1 : IncomeAssetCalculationParamsV1
    {
        /// <summary>
        /// Filter Type default AllMunicipalities
        /// </summary>
        public IncomeAssetTaxCantonComparisonFilterType? Filter { get; set; }
    }
}
