/*
 * Names the batch response type whose items are plain income-tax results.
 */
namespace TaxService.Core.Model.IncomeAssetTax.V1
{
    public class IncomeTaxBatchResult : BatchResponse<IncomeTaxResult>
    {
    }
}
