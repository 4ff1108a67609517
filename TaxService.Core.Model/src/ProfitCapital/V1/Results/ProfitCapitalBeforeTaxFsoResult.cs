namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
///     Object used to represent all the information related to how much taxes a tax company will have to pay near different
///     Fso numbers at the end of the fiscal year.
/// </summary>
public class ProfitCapitalBeforeTaxFsoResult : ProfitCapitalBeforeTaxResult
{
    /// <summary>
    ///     The Fso value
    /// </summary>
    public int Fso { get; set; }

    /// <summary>
    ///     Shortname of the canton
    /// </summary>
    public string ShortnameCanton { get; set; }

    /// <summary>
    ///     The municipality
    /// </summary>
    public string Municipality { get; set; }
}
