/*
 * Names the batch request type whose items address V2 calculations by canton and municipality.
 */
namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    public class IncomeAssetTaxMunicipalityBatchParametersV2 : BatchRequest<IncomeAssetTaxMunicipalityParametersV2>
    {
    }
}
