namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
///     Object used to represent all the information related to how much taxes a certain Fso number will have to pay
///     regarding profit and capital
/// </summary>
public class ProfitCapitalTaxFsoResult : ProfitCapitalTaxResult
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
