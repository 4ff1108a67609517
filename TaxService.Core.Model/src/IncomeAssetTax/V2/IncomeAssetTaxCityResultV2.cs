namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    /// <summary>
    /// City-level V2 result. Canton and Municipality identify the place the tax was computed for.
    /// </summary>
    public class IncomeAssetTaxCityResultV2 : IncomeAssetTaxResultV2
    {
        /// <summary>
        /// Canton of given municipality
        /// </summary>
        public string Canton { get; set; }

        /// <summary>
        /// Municipality name, null if result is returned for complete canton
        /// </summary>
        public string Municipality { get; set; }
    }
}
