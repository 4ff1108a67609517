/*
 * Names the batch request type whose items address income-tax calculations by city and ZIP.
 */
namespace TaxService.Core.Model.IncomeAssetTax.V1
{
    public class IncomeTaxCityBatchParameters : BatchRequest<IncomeTaxCityParameters>
    {
    }
}
