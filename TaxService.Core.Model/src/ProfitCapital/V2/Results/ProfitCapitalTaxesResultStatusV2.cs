/*
 * After-tax result with no location fields, holding a status from ResultBase. The coefficient
 * texts and both breakdowns are nullable, so a result can be returned without them.
 */
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.ProfitCapital.V2.Results;

public class ProfitCapitalTaxesResultStatusV2 : ResultBase<ProfitCapitalTaxStatusCode>
{
    public int NumberOfDaysInTaxPeriod { get; set; }
    public int NumberOfDaysInTaxYear { get; set; }
    public string? CantonCoefficientText { get; set; }
    public string? MunicipalityCoefficientText { get; set; }
    public string? ParishCoefficientText { get; set; }
    public decimal TotalTaxes { get; set; }
    public bool HasImputationCapitalTax { get; set; }
    public CapitalTaxesResultV2? CapitalTaxesResult { get; set; }
    public ProfitTaxesResultV2? ProfitTaxesResult { get; set; }
}
