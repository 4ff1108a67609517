using System.Collections.Generic;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
///     All the information that a tax company would pay near different Fso numbers.
/// </summary>
public class ProfitCapitalBeforeTaxComparisonFromFsoResult : ResultBase<ProfitCapitalComparisonStatusCode>
{
    /// <summary>
    ///     The domiciles being compared
    /// </summary>
    public List<ProfitCapitalBeforeTaxComparisonDomicileFsoResult> Domiciles { get; set; }
}
