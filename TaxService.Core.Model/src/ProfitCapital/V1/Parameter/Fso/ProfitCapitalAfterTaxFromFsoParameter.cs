using TaxService.Core.Model.ProfitCapital.V1.Parameter.Base;

namespace TaxService.Core.Model.ProfitCapital.V1.Parameter.Fso;

/// <summary>
///     All the necessary values to calculate how much tax a company pays after the end of the fiscal year
/// </summary>
public class ProfitCapitalAfterTaxFromFsoParameter : ProfitCapitalTaxAfterBaseParameter
{
    /// <summary>
    ///     The Fso value
    /// </summary>
    public int Fso { get; set; }
}
