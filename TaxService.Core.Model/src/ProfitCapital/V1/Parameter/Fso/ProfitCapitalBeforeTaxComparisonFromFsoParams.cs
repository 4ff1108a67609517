using System.Collections.Generic;
using TaxService.Core.Model.ProfitCapital.V1.Parameter.Base;

namespace TaxService.Core.Model.ProfitCapital.V1.Parameter.Fso;

/// <summary>
///     All the necessary values to compare how much tax a company paid before the end of the fiscal year
/// </summary>
public class ProfitCapitalBeforeTaxComparisonFromFsoParams : ProfitCapitalTaxBeforeBaseParameter
{
    /// <summary>
    ///     List of the Fso values
    /// </summary>
    public List<int> DomicilesFso { get; set; }

    /// <summary>
    ///     The reference domicile, i.e. the domicile to compare to
    /// </summary>
    public int? ReferenceDomicileFso { get; set; }
}
