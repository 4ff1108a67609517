/*
 * Batch response of ProvidenceCapitalResult items; it adds nothing to BatchResponse.
 */
namespace TaxService.Core.Model.ProvidenceCapital;

public class ProvidenceCapitalBatchResult : BatchResponse<ProvidenceCapitalResult>
{
}
