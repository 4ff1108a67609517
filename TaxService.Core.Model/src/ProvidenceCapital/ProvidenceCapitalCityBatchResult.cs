/*
 * Batch response of city results that carry canton and municipality names.
 */
namespace TaxService.Core.Model.ProvidenceCapital;

public class ProvidenceCapitalCityBatchResult : BatchResponse<ProvidenceCapitalCityResult>
{
}
