namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    /// <summary>
    /// Object used to represent the results of the calculation of the income and assets tax in a batch request
    /// </summary>
    public class IncomeAssetTaxBatchResultV2 : BatchResponse<IncomeAssetTaxResultV2>
    {
    }
}
