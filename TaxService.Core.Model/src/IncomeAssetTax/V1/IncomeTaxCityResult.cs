namespace TaxService.Core.Model.IncomeAssetTax.V1
{
    /// <summary>
    /// V1 city-level result. It adds canton and municipality to the income tax figures.
    /// </summary>
    public class IncomeTaxCityResult : IncomeTaxResult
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
