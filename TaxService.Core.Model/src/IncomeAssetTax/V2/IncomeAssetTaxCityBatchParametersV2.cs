namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    /// <summary>
    /// All necessary values to allow the calculation of the income and assets tax in a batch request
    /// </summary>
    public class IncomeAssetTaxCityBatchParametersV2 : BatchRequest<IncomeAssetTaxCityParametersV2>
    {
    }
}
