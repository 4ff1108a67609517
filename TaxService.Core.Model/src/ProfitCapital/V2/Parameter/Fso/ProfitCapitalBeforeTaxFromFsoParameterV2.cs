using TaxService.Core.Model.ProfitCapital.V2.Parameter.Base;

namespace TaxService.Core.Model.ProfitCapital.V2.Parameter.Fso;

/// <summary>
///     All the necessary values to calculate how much tax a company pays before the end of the fiscal year
/// </summary>
public class ProfitCapitalBeforeTaxFromFsoParameterV2 : ProfitCapitalTaxBeforeBaseParameterV2
{
    /// <summary>
    ///     The Fso value
    /// </summary>
    public int Fso { get; set; }
}
