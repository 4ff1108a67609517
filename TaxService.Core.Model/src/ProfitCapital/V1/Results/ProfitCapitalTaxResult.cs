namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
///     Object used to represent all the information related to how much taxes a certain district will have to pay
///     regarding profit and capital
/// </summary>
public class ProfitCapitalTaxResult : ResultBase<Enums.ProfitCapitalTaxStatusCode>
{
    /// <summary>
    ///     The number of days to be taxed
    /// </summary>
    public int NumberOfDaysInTaxPeriod { get; set; }

    /// <summary>
    ///     The number of days in fiscal year
    /// </summary>
    public int NumberOfDaysInTaxYear { get; set; }

    /// <summary>
    ///     The profit canton coefficient
    /// </summary>
    public string ProfitCantonCoefficientText { get; set; }

    /// <summary>
    ///     The profit municipality coefficient
    /// </summary>
    public string ProfitMunicipalityCoefficientText { get; set; }

    /// <summary>
    ///     The profit parish coefficient
    /// </summary>
    public string ProfitParishCoefficientText { get; set; }

    /// <summary>
    ///     The capital canton coefficient
    /// </summary>
    public decimal CapitalCantonCoefficient { get; set; }

    /// <summary>
    ///     The capital municipality coefficient
    /// </summary>
    public decimal CapitalMunicipalityCoefficient { get; set; }

    /// <summary>
    ///     The canton coefficient
    /// </summary>
    public string CantonCoefficient { get; set; }

    /// <summary>
    ///     The municipality coefficient
    /// </summary>
    public string MunicipalityCoefficient { get; set; }

    /// <summary>
    ///     The parish coefficient
    /// </summary>
    public string ParishCoefficient { get; set; }

    /// <summary>
    ///     The imputation between the amount of capital and profit taxes
    /// </summary>
    public bool ImputationCapitalTax { get; set; }

    /// <summary>
    ///     The total profit and capital taxes 
    /// </summary>
    public decimal TotalTaxes { get; set; }

    /// <summary>
    ///     Object used to represent all the information related to how much a company regarding capital
    /// </summary>
    public ProfitCapitalTaxesResult ProfitCapitalTaxesResult { get; set; }

    /// <summary>
    ///     Object used to represent all the information related to how much a company regarding profit
    /// </summary>
    public ProfitTaxesResult ProfitTaxesResult { get; set; }
}
