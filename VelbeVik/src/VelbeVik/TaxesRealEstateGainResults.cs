/*
 * Holds the outcome of a real estate gain tax calculation, split into canton, municipality and
 * parish parts with their coefficients, indexes and rates, plus totals and the coefficient set
 * that was used. The setters are internal, so only code in the same assembly can fill it and other
 * code reads it as read-only.
 */
using System;
using VelbeVik.Interface;

namespace VelbeVik
{
    /// <summary>
    ///     All results for calculation of tax on real estate gain.
    /// </summary>
    [Serializable]
    public class TaxesRealEstateGainResults
    {
        /// <summary>
        /// Years and Months can be null, unlike every other number here.
        /// </summary>
        public int? Years { get; internal set; }
        public int? Months { get; internal set; }
        public decimal CantonUnitaryTax { get; internal set; }
        public decimal CantonTax { get; internal set; }
        public decimal CantonRate { get; internal set; }
        public decimal CantonCoefficient { get; internal set; }
        public decimal CantonIndex { get; internal set; }
        public decimal MunicipalityTax { get; internal set; }
        public decimal MunicipalityCoefficient { get; internal set; }
        public decimal MunicipalityIndex { get; internal set; }
        public decimal MunicipalityRate { get; internal set; }

        //ParishTax = ParishTaxTotal/2
        public decimal ParishTaxTotal { get; internal set; }
        public decimal ParishTax { get; internal set; }
        public decimal ParishTaxSpouse { get; internal set; }
        public decimal ParishCoefficient { get; internal set; }
        public decimal ParishCoefficientSpouse { get; internal set; }
        public decimal ParishRate { get; internal set; }
        /// <summary>
        /// TotalTax and TotalTaxRate are stored as set from outside, and nothing here derives them
        /// from the parts.
        /// </summary>
        public decimal TotalTax { get; internal set; }
        public decimal TotalTaxRate { get; internal set; }
        public TaxCoefficientsRealestateGain TaxCoefficients { get; internal set; }
    }
}
