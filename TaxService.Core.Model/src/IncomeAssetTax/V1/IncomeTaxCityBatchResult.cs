/*
 * Names the batch response type whose items are income-tax results with canton and municipality.
 */
namespace TaxService.Core.Model.IncomeAssetTax.V1
{
    public class IncomeTaxCityBatchResult : BatchResponse<IncomeTaxCityResult>
    {
    }
}
