/*
 * Before-tax entry for one domicile in a comparison, keyed by Fso. It holds a status from
 * ResultBase, the Ratedef and participation deduction rates, and the nested profit and capital
 * breakdown.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V2.Results;

public class ProfitCapitalTaxComparisonDomicileResultV2 : ResultBase<ProfitCapitalTaxStatusCode>
{
    public string ShortnameCanton { get; set; }
    public string Municipality { get; set; }
    public int Fso { get; set; }

    public int? Rank { get; set; }
    /// <summary>
    /// Rank and the difference to the reference domicile are nullable and may be absent.
    /// </summary>
    public decimal? DifferenceTotalToReferenceDomicile { get; set; }

    public decimal RatedefCapital { get; set; }
    public decimal RatedefProfitCanton { get; set; }
    public decimal RatedefProfitFederation { get; set; }
    public decimal RatedefProfitRegular { get; set; }

    public decimal ParticipationDeductionRateFederation { get; set; }
    public decimal ParticipationDeductionRateCanton { get; set; }
    public decimal ParticipationDeductionRateCapital { get; set; }
    public ProfitCapitalTaxesResultV2 ProfitCapitalTaxesResult { get; set; }
}
