using System.Collections.Generic;
using TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Base;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Comparison
{
    /// <summary>
    /// Comparison of domiciles given by postcode and city. ReferenceDomicileId refers to a
    /// DomicileV1.Id in Domiciles.
    /// </summary>
    public class IncomeAssetComparisonParamsV1  : IncomeAssetCalculationParamsBaseV1
    {
        /// <summary>
        /// List of municipalities where one should look for a better domicile
        /// </summary>
        public List<DomicileV1> Domiciles { get; set; }

        /// <summary>
        /// ID of domicile to use as reference
        /// </summary>
        public int? ReferenceDomicileId { get; set; }
    }
}
