/*
 * Batch response of tax-at-source capital results.
 */
namespace TaxService.Core.Model.ProvidenceCapitalTaxAtSource.V1
{
    public class ProvidenceCapitalTaxAtSourceBatchResult : BatchResponse<ProvidenceCapitalTaxAtSourceResult>
    {
    }
}
