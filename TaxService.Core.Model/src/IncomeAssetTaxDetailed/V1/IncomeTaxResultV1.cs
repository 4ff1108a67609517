/*
 * Holds the income tax figures of one detailed calculation, broken into federal, cantonal,
 * municipal and parish parts with rates, coefficients and descriptive texts; it is the TaxesIncome
 * part of the calculation result and has no logic.
 */
namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1
{
    public class IncomeTaxResultV1
    {
        /// <summary>
        /// Set directly, not summed here from the cantonal, municipal and parish amounts, so it
        /// matches them only if the code filling it makes it so.
        /// </summary>
        public decimal CantonMunicipalityParishTaxTotal { get; set; }

        public decimal FederalTax { get; set; }

        public decimal FederalGrossTax { get; set; }

        public decimal FederalRate { get; set; }

        public decimal FederalChildrenReduction { get; set; }

        public decimal CantonUnitaryTax { get; set; }

        public decimal CantonUnitaryTaxRate { get; set; }

        public decimal CantonTax { get; set; }

        public decimal CantonVariableTax { get; set; }

        public decimal CantonRate { get; set; }

        public decimal CantonCoefficient { get; set; }

        /// <summary>
        /// Each Text property describes the coefficient beside it and stays null when unset, while
        /// unset decimals read as 0.
        /// </summary>
        public string CantonCoefficientText { get; set; }

        public decimal CantonIndex { get; set; }

        public decimal CantonChildrenReduction { get; set; }

        public decimal CantonFixTax { get; set; }

        public decimal MunicipalityTax { get; set; }

        public decimal MunicipalityVariableTax { get; set; }

        public decimal MunicipalityCoefficient { get; set; }

        public string MunicipalityCoefficientText { get; set; }

        public decimal MunicipalityIndex { get; set; }

        public decimal MunicipalityFixTax { get; set; }

        public decimal MunicipalityRate { get; set; }

        public decimal ParishTaxTotal { get; set; }

        public decimal ParishCoefficient { get; set; }

        public string ParishCoefficientText { get; set; }

        public decimal ParishCoefficientSpouse { get; set; }

        public string ParishCoefficientSpouseText { get; set; }

        /// <summary>
        /// Rate of simple progressive tax
        /// </summary>
        public decimal MarginalTaxRate { get; set; }

        /// <summary>
        /// TotalTax
        /// </summary>
        public decimal TaxTotal { get; set; }
    }
}
