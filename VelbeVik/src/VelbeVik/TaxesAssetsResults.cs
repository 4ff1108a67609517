/*
 * Holds the outcome of an assets tax calculation as a flat set of amounts, rates, coefficients and
 * their texts for canton, municipality and parish, plus totals. Nothing here computes or checks a
 * value: decimals start at zero, and the strings and TaxCoefficients start at null until a caller
 * sets them.
 */
namespace VelbeVik
{
    using System;
    using VelbeVik.Interface;

    [Serializable()]
    public class TaxesAssetsResults
    {
        public decimal CantonMunicipalityParishTaxTotal { get; set; }

        /// <summary>
        /// No code here ties this total to the canton, municipality or parish amounts; it holds
        /// whatever was assigned.
        /// </summary>
        public decimal TaxTotal { get; set; }

        public decimal CantonUnitaryTax { get; set; }

        public decimal CantonUnitaryTaxRateFull { get; set; }

        public decimal CantonUnitaryTaxRateReduced { get; set; }

        public decimal CantonTax { get; set; }

        public decimal CantonRate { get; set; }

        public decimal CantonMarginalRate { get; set; }

        public decimal CantonRatePart { get; set; }

        public decimal CantonRateRegular { get; set; }

        public decimal CantonTaxableRegular { get; set; }

        public decimal CantonTaxablePrivileged { get; set; }

        public decimal CantonCoefficient { get; set; }

        public string CantonCoefficientText { get; set; }

        public decimal CantonIndex { get; set; }

        public decimal CantonChildrenReduction { get; set; }

        public decimal CantonVariableTax { get; set; }

        public decimal CantonReduction { get; set; }

        public decimal MunicipalityTax { get; set; }

        public decimal MunicipalityVariableTax { get; set; }

        public decimal MunicipalityReduction { get; set; }

        public decimal MunicipalityCoefficient { get; set; }

        public string MunicipalityCoefficientText { get; set; }

        public decimal MunicipalityIndex { get; set; }

        public decimal MunicipalityRate { get; set; }

        public decimal MunicipalityMarginalRate { get; set; }

        public decimal ParishTaxTotal { get; set; }

        public decimal ParishVariableTax { get; set; }

        public decimal ParishReduction { get; set; }

        public decimal ParishTax { get; set; }

        public decimal ParishTaxSpouse { get; set; }

        public decimal ParishCoefficient { get; set; }

        public string ParishCoefficientText { get; set; }

        public decimal ParishCoefficientSpouse { get; set; }

        public string ParishCoefficientSpouseText { get; set; }

        public decimal ParishRate { get; set; }

        public decimal ParishMarginalRate { get; set; }

        public decimal MarginalTaxRate { get; set; }

        public decimal TaxDifference { get; set; }

        /// <summary>
        /// Held by reference, so the assigned object is shared with whoever assigned it rather than
        /// copied.
        /// </summary>
        public TaxCoefficientsIncomeAsset TaxCoefficients { get; set; }
    }
}
