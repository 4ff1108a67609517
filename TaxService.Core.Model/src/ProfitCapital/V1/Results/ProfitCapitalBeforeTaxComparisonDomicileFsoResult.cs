namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
/// The information of the pre tax of profit and capital that a tax company must pay near an Fso number. See the
/// <see cref="ProfitCapitalBeforeTaxComparisonDomicileResultBase"/> object for the fields
/// </summary>
public class ProfitCapitalBeforeTaxComparisonDomicileFsoResult : ProfitCapitalBeforeTaxComparisonDomicileResultBase
{ 
    /// <summary>
    /// The Fso number
    /// </summary>
    public int Fso { get; set; }
}
