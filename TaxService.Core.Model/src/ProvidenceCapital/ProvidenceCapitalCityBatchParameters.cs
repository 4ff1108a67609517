/*
 * Batch request of city-located capital parameters; it adds nothing to BatchRequest.
 */
namespace TaxService.Core.Model.ProvidenceCapital;

public class ProvidenceCapitalCityBatchParameters : BatchRequest<ProvidenceCapitalCityParameters>
{
}
