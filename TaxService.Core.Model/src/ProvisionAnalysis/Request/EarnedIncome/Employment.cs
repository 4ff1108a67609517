/*
 * Employment entry of a provision analysis request; every field is nullable, so any of them may be
 * omitted.
 */
namespace TaxService.Core.Model.ProvisionAnalysis.Request.EarnedIncome;

public class Employment
{
    public int? Id { get; set; }
    public EmploymentType? EmploymentType { get; set; }
    public decimal? GrossIncome { get; set; }
    public bool? HasAccidentInsurance { get; set; }
    public bool? HasLobplan { get; set; }
}
