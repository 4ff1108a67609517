/*
 * Batch request of capital parameters located by canton and municipality name.
 */
namespace TaxService.Core.Model.ProvidenceCapital;

public class ProvidenceCapitalMunicipalityBatchParameters : BatchRequest<ProvidenceCapitalMunicipalityParameters>
{
}
