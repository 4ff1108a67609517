namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
///     The information of the after tax of profit and capital that a tax company paid near an Fso number. See the
///     ProfitCapitalAfterTaxComparisonDomicileResultBase object for the fields
/// </summary>
public class ProfitCapitalAfterTaxComparisonDomicileFsoResult : ProfitCapitalAfterTaxComparisonDomicileResultBase
{
    /// <summary>
    ///     The Fso number that corresponds to this result
    /// </summary>
    public int Fso { get; set; }
}
