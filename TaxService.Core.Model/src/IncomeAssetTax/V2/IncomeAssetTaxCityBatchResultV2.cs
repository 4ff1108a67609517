namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    /// <summary>
    /// Object used to represent the results of the calculation of the income and assets tax per city in a batch request
    /// </summary>
    public class IncomeAssetTaxCityBatchResultV2 : BatchResponse<IncomeAssetTaxCityResultV2>
    {
    }
}
