/*
 * After-tax comparison result that holds an overall comparison status and, in Domiciles, one
 * Fso-keyed entry per domicile.
 */
using System.Collections.Generic;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V2.Results
{
    public class ProfitCapitalAfterTaxComparisonFromFsoResultV2 : ResultBase<ProfitCapitalComparisonStatusCode>
    {
        public List<ProfitCapitalAfterTaxComparisonDomicileFsoResultV2> Domiciles { get; set; }
    }
}
