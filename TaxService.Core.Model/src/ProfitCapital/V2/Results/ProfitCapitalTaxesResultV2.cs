/*
 * After-tax figures with no status, used as ProfitCapitalTaxesResult inside the before-tax
 * results. It holds day counts, coefficient texts, an imputation flag, the total, and separate
 * capital and profit breakdowns.
 */
namespace TaxService.Core.Model.ProfitCapital.V2.Results;

public class ProfitCapitalTaxesResultV2
{
    public int NumberOfDaysInTaxPeriod { get; set; }
    public int NumberOfDaysInTaxYear { get; set; }
    public string? CantonCoefficientText { get; set; }
    public string? MunicipalityCoefficientText { get; set; }
    public string? ParishCoefficientText { get; set; }
    public bool HasImputationCapitalTax { get; set; }
    public decimal TotalTaxes { get; set; }
    public CapitalTaxesResultV2 CapitalTaxesResult { get; set; }
    public ProfitTaxesResultV2 ProfitTaxesResult { get; set; }
}
