namespace TaxService.Core.Model.IncomeAssetTax.V2;

/// <summary>
/// All necessary values to calculate the tax for Assets
/// </summary>
public class AssetTaxParametersV2
{
    /// <summary>
    ///     Your total taxable assets.
    /// </summary>
    public decimal? TaxableAssets { get; set; }

    /// <summary>
    ///     The deduction based on the percentage-based reduction of your net assets or tax value of real estate.
    /// </summary>
    public decimal? RatedefAssets { get; set; }

    /// <summary>
    ///     The ratio of private assets belonging to an enterprise that is subject to taxation.
    /// </summary>
    public decimal? QualParticipation { get; set; }
}
