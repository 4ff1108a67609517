using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeAssetTax.V2
{
    /// <summary>
    /// The result of the total tax (property, wealth, capital tax)
    /// </summary>
    public class IncomeAssetTaxResultV2 : ResultBase<IncomeAssetTaxStatusCode>
    {
        /// <summary>
        /// Tariff of canton
        /// </summary>
        public Tariff TariffCanton { get; set; }

        /// <summary>
        /// Tariff of Swiss Confederation
        /// </summary>
        public Tariff TariffFederal { get; set; }

        /// <summary>
        /// Detailed result of the income tax calculation, (null if none)
        /// </summary>
        public IncomeTaxResultV2 IncomeTaxResult { get; set; }

        /// <summary>
        /// Detailed result of the asset tax calculation, (null if none)
        /// </summary>
        public AssetTaxResultV2 AssetTaxResult { get; set; }

        /// <summary>
        /// Total tax
        /// </summary>
        public decimal TaxesTotal { get; set; }
    }
}
