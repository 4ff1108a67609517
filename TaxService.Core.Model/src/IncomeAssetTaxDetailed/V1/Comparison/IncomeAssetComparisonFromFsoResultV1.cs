using TaxService.Core.Model.Enums;
using System.Collections.Generic;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Comparison
{
    /// <summary>
    /// One entry for each FSO number in the request.
    /// </summary>
    public class IncomeAssetComparisonFromFsoResultV1 : ResultBase<IncomeAssetComparisonStatusCode>
    {
        /// <summary>
        /// List of results for each domicile where input in FSO number
        /// </summary>
        public List<IncomeAssetComparisonDomicileFsoResultV1> Domiciles { get; set; }
    }
}
