/*
 * Batch request of tax-at-source capital parameters.
 */
using TaxService.Core.Model;

namespace TaxService.Core.Model.ProvidenceCapitalTaxAtSource.V1
{
    public class ProvidenceCapitalTaxAtSourceBatchParameters : BatchRequest<ProvidenceCapitalTaxAtSourceParameters>
    {
    }
}
