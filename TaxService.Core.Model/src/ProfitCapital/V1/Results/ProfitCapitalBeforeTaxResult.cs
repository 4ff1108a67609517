using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V1.Results;

/// <summary>
///     Object used to represent all the information related to how much taxes a tax company at the end of the fiscal year
/// </summary>
public class ProfitCapitalBeforeTaxResult : ResultBase<ProfitCapitalTaxStatusCode>
{
    /// <summary>
    ///     Participation deduction rate calendar of the company near the federation layer
    /// </summary>
    public decimal ParticipationDeductionRateFederation { get; set; }

    /// <summary>
    ///     Participation deduction rate calendar of the company near the cantonal layer
    /// </summary>
    public decimal ParticipationDeductionRateCanton { get; set; }

    /// <summary>
    ///     Participation deduction rate calendar of the company near the communal layer
    /// </summary>
    public decimal ParticipationDeductionRateCapital { get; set; }

    /// <summary>
    ///     Percentage decrease near the rate calendar equity
    /// </summary>
    public decimal RatedefCapital { get; set; }

    /// <summary>
    ///     Percentage decrease near the rate calendar earnings canton
    /// </summary>
    public decimal RatedefProfitCanton { get; set; }

    /// <summary>
    ///     Percentage decrease near the rate calendar earnings federation
    /// </summary>
    public decimal RatedefProfitFederation { get; set; }

    /// <summary>
    ///     Contain the theoretical taxes
    /// </summary>
    public ProfitCapitalTaxResult ProfitCapitalTaxResult { get; set; }
}
