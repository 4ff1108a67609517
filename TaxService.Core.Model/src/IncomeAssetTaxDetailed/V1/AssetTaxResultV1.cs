/*
 * Holds the asset tax figures of one detailed calculation as plain settable values with no logic
 * of its own; it is the TaxesAssets part of the calculation result.
 */
namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1
{
    public class AssetTaxResultV1
    {
        public decimal CantonMunicipalityParishTaxTotal { get; set; }

        public decimal TaxTotal { get; set; }

        public decimal CantonUnitaryTax { get; set; }

        public decimal CantonUnitaryTaxRate { get; set; }

        public decimal CantonTax { get; set; }

        public decimal CantonRate { get; set; }

        public decimal CantonCoefficient { get; set; }

        /// <summary>
        /// Describes CantonCoefficient in text; it stays null when unset, while unset decimals read
        /// as 0.
        /// </summary>
        public string CantonCoefficientText { get; set; }

        public decimal CantonIndex { get; set; }

        public decimal MunicipalityTax { get; set; }

        public decimal MunicipalityCoefficient { get; set; }

        public decimal MunicipalityIndex { get; set; }

        public decimal ParishTaxTotal { get; set; }

        public decimal ParishCoefficient { get; set; }

        public decimal ParishCoefficientSpouse { get; set; }

        /// <summary>
        /// Rate of simple progressive tax
        /// </summary>
        public decimal MarginalTaxRate { get; set; }
    }
}
