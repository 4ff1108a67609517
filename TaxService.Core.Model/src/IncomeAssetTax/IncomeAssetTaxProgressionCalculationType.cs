namespace TaxService.Core.Model.IncomeAssetTax
{
    /// <summary>Whether a progression step varies the income or the assets.</summary>
    public enum IncomeAssetTaxProgressionCalculationType { Income, Asset }
}
