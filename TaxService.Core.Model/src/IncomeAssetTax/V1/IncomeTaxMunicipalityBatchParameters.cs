/*
 * Names the batch request type whose items address income-tax calculations by canton and
 * municipality.
 */
namespace TaxService.Core.Model.IncomeAssetTax.V1
{
    public class IncomeTaxMunicipalityBatchParameters : BatchRequest<IncomeTaxMunicipalityParameters>
    {
        
    }
}
