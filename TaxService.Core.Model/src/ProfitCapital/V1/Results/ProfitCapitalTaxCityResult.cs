namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
///     Object used to represent all the information related to how much taxes a certain district will have to pay
///     regarding profit and capital
/// </summary>
public class ProfitCapitalTaxCityResult : ProfitCapitalTaxResult
{
    /// <summary>
    ///     Shortname of the canton
    /// </summary>
    public string ShortnameCanton { get; set; }

    /// <summary>
    ///     The municipality
    /// </summary>
    public string Municipality { get; set; }
}
