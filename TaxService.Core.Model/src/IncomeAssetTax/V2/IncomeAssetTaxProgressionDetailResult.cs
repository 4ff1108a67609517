namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    /// <summary>
    /// One age progression detail result
    /// </summary>
    public class IncomeAssetTaxProgressionDetailResult
    {
        /// <summary>
        /// Progression type
        /// </summary>
        public IncomeAssetTaxProgressionCalculationType Type { get; set; }

        /// <summary>
        /// Details of the income tax calculation, null if no income tax calculated
        /// </summary>
        public IncomeTaxParametersV2 IncomeDetails { set; get; }

        /// <summary>
        /// Details of the asset tax calculation, null if no asset tax calculated
        /// </summary>
        public AssetTaxParametersV2 AssetDetails { set; get; }

        /// <summary>
        /// Calculated tax result
        /// </summary>
        public IncomeAssetTaxResultV2 Result { get; set; }
    }
}
