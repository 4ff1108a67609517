using System.Collections.Generic;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    /// <summary>
    /// Result of a progression run for one city. Taxes holds the result for the parameters as
    /// given. Progression holds one entry for each varied calculation.
    /// </summary>
    public class IncomeAssetTaxCityProgressionResult : ResultBase<IncomeAssetTaxStatusCode>
    {
        /// <summary>
        /// Taxes for given parameters
        /// </summary>
        public IncomeAssetTaxCityResultV2 Taxes { get; set; }

        /// <summary>
        /// Progression, several resulting taxed values with taxable amounts and parameters used
        /// </summary>
        public List<IncomeAssetTaxProgressionDetailResult> Progression { get; set; }
    }
}
