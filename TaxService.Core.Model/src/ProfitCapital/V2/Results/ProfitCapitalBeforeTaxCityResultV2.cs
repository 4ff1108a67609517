/*
 * Before-tax city result with no status, because it does not derive from ResultBase. Besides the
 * rates of the status variant, it also carries RatedefProfitRegular.
 */
namespace TaxService.Core.Model.ProfitCapital.V2.Results;

public class ProfitCapitalBeforeTaxCityResultV2
{
    public string ShortnameCanton { get; set; }
    public string Municipality { get; set; }
    public decimal ParticipationDeductionRateFederation { get; set; }
    public decimal ParticipationDeductionRateCanton { get; set; }
    public decimal ParticipationDeductionRateCapital { get; set; }
    public decimal RatedefCapital { get; set; }
    public decimal RatedefProfitCanton { get; set; }
    public decimal RatedefProfitFederation { get; set; }
    public decimal RatedefProfitRegular { get; set; }

    /// <summary>
    /// The detailed figures sit in this nested object.
    /// </summary>
    public ProfitCapitalTaxesResultV2 ProfitCapitalTaxesResult { get; set; }
}
