/*
 * One domicile's entry in an after-tax comparison, keyed by Fso. It holds a status from
 * ResultBase, day counts, coefficient texts, the total, an imputation flag, and separate capital
 * and profit breakdowns.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V2.Results;

public class ProfitCapitalAfterTaxComparisonDomicileFsoResultV2 : ResultBase<ProfitCapitalTaxStatusCode>
{
    public string? ShortnameCanton { get; set; }
    public string? Municipality { get; set; }
    public int Fso { get; set; }

    /// <summary>
    /// Rank and the difference to the reference domicile are nullable, so an entry may carry
    /// neither.
    /// </summary>
    public int? Rank { get; set; }
    public decimal? DifferenceTotalToReferenceDomicile { get; set; }
        
    public int NumberOfDaysInTaxPeriod { get; set; }
    public int NumberOfDaysInTaxYear { get; set; }
    public string CantonCoefficientText { get; set; }
    public string MunicipalityCoefficientText { get; set; }
    public string ParishCoefficientText { get; set; }
    public decimal TotalTaxes { get; set; }
    public bool HasImputationCapitalTax { get; set; }
    public CapitalTaxesResultV2 CapitalTaxesResult { get; set; }
    public ProfitTaxesResultV2 ProfitTaxesResult { get; set; }
}
