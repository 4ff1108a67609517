using System.Collections.Generic;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
///     All the information that a tax company pays near different Fso numbers.
/// </summary>
public class ProfitCapitalAfterTaxComparisonFromFsoResult : ResultBase<ProfitCapitalComparisonStatusCode>
{
    /// <summary>
    ///     The domiciles being compared
    /// </summary>
    public List<ProfitCapitalAfterTaxComparisonDomicileFsoResult> Domiciles { get; set; }
}
