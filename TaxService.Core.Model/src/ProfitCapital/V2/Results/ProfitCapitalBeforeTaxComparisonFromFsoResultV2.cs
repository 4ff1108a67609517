/*
 * Before-tax comparison result that holds an overall comparison status and one
 * ProfitCapitalTaxComparisonDomicileResultV2 entry per domicile.
 */
using System.Collections.Generic;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V2.Results
{
    public class ProfitCapitalBeforeTaxComparisonFromFsoResultV2 : ResultBase<ProfitCapitalComparisonStatusCode>
    {
        public List<ProfitCapitalTaxComparisonDomicileResultV2> Domiciles { get; set; }
    }
}
