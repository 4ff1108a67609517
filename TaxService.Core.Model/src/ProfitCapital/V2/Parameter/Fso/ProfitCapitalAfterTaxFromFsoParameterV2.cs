using TaxService.Core.Model.ProfitCapital.V2.Parameter.Base;

namespace TaxService.Core.Model.ProfitCapital.V2.Parameter.Fso;

/// <summary>
///     All the necessary values to calculate how much tax a company pays after the end of the fiscal year
/// </summary>
public class ProfitCapitalAfterTaxFromFsoParameterV2 : ProfitCapitalTaxAfterBaseParameterV2
{
    /// <summary>
    ///     The Fso Value
    /// </summary>
    public int Fso { get; set; }
}
