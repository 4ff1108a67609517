using System.Collections.Generic;
using TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Base;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Comparison
{
    /// <summary>
    /// Comparison of domiciles given as FSO numbers. ReferenceDomicileFso should be one of
    /// DomicilesFso for differences to refer to it.
    /// </summary>
    public class IncomeAssetComparisonFromFsoParamsV1 : IncomeAssetCalculationParamsBaseV1
    {
        /// <summary>
        /// List of municipalities where one should look for a better domicile
        /// </summary>
        public List<int> DomicilesFso { get; set; }

        /// <summary>
        /// ID of domicile to use as reference domicile
        /// </summary>
        public int? ReferenceDomicileFso { get; set; }
    }
}
