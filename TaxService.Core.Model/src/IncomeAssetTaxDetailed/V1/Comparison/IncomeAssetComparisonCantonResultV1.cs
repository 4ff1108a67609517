/*
 * Returns comparison results for many domiciles in one list, under the status code type shared by
 * the other comparison results.
 */
using TaxService.Core.Model.Enums;
using System.Collections.Generic;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Comparison
{
    public class IncomeAssetComparisonCantonResultV1 : ResultBase<IncomeAssetComparisonStatusCode>
    {
        /// <summary>
        /// List of result domiciles
        /// </summary>
        public List<IncomeAssetComparisonDomicileResultV1> Domiciles { get; set; }
    }
}
