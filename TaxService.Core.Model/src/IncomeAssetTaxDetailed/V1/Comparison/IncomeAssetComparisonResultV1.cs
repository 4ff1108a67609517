using TaxService.Core.Model.Enums;
using System.Collections.Generic;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Comparison
{
    /// <summary>
    /// One entry for each requested domicile.
    /// </summary>
    public class IncomeAssetComparisonResultV1 : ResultBase<IncomeAssetComparisonStatusCode>
    {
        /// <summary>
        /// List of results for each domicile
        /// </summary>
        public List<IncomeAssetComparisonDomicileResultV1> Domiciles { get; set; }
    }
}
