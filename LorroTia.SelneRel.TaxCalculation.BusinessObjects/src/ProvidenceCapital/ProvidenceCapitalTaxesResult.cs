/*
 * Holds the capital taxes for one person or for the total, split into federal, cantonal, municipal
 * and parish parts, each with amount, rate, marginal rate and, where one applies, coefficient.
 * Every property is marked for export under the key given in its attribute.
 */
using System;

using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital
{
    [Serializable]
    public class ProvidenceCapitalTaxesResult
    {
        [ExportableValue("federalTax")]
        public decimal FederalTax { get; set; }

        [ExportableValue("federalTaxRate")]
        public decimal FederalTaxRate { get; set; }

        /// <summary>
        /// Marginal rates are nullable at every level, while amounts and plain rates are not and
        /// default to zero.
        /// </summary>
        [ExportableValue("federalMarginalRate")]
        public decimal? FederalMarginalRate { get; set; }

        [ExportableValue("cantonTax")]
        public decimal CantonTax { get; set; }

        [ExportableValue("cantonTaxRate")]
        public decimal CantonTaxRate { get; set; }

        [ExportableValue("cantonMarginalRate")]
        public decimal? CantonMarginalRate { get; set; }

        [ExportableValue("cantonCoefficient")]
        public decimal CantonCoefficient { get; set; }

        /// <summary>
        /// The coefficient texts are nullable strings next to the numeric coefficients.
        /// </summary>
        [ExportableValue("cantonCoefficientText")]
        public string? CantonCoefficientText { get; set; }

        [ExportableValue("municipalityTax")]
        public decimal MunicipalityTax { get; set; }

        [ExportableValue("municipalityTaxRate")]
        public decimal MunicipalityTaxRate { get; set; }

        [ExportableValue("municipalityMarginalRate")]
        public decimal? MunicipalityMarginalRate { get; set; }

        [ExportableValue("municipalityCoefficient")]
        public decimal MunicipalityCoefficient { get; set; }

        [ExportableValue("municipalityCoefficientText")]
        public string? MunicipalityCoefficientText { get; set; }

        /// <summary>
        /// Parish tax is kept per person and as a total, with the coefficient split into one for
        /// the taxpayer and one for the spouse.
        /// </summary>
        [ExportableValue("parishLeadingTax")]
        public decimal ParishLeadingTax { get; set; }

        [ExportableValue("parishSecondTax")]
        public decimal ParishSecondTax { get; set; }

        [ExportableValue("parishTaxTotal")]
        public decimal ParishTaxTotal { get; set; }

        [ExportableValue("parishTaxRate")]
        public decimal ParishTaxRate { get; set; }

        [ExportableValue("parishMarginalRate")]
        public decimal? ParishMarginalRate { get; set; }

        [ExportableValue("parishCoefficient")]
        public decimal ParishCoefficient { get; set; }

        [ExportableValue("parishCoefficientSpouse")]
        public decimal ParishCoefficientSpouse { get; set; }

        [ExportableValue("parishCoefficientText")]
        public string? ParishCoefficientText { get; set; }

        [ExportableValue("parishCoefficientSpouseText")]
        public string? ParishCoefficientSpouseText { get; set; }

        /// <summary>
        /// Cantonal, municipal and parish tax taken together, with its rate.
        /// </summary>
        [ExportableValue("cantonMunicipalityParishTax")]
        public decimal CantonMunicipalityParishTax { get; set; }

        [ExportableValue("cantonMunicipalityParishTaxRate")]
        public decimal CantonMunicipalityParishTaxRate { get; set; }

        /// <summary>
        /// The export key is "totalTaxes", which differs from the property name.
        /// </summary>
        [ExportableValue("totalTaxes")]
        public decimal TotalTax { get; set; }

        [ExportableValue("totalTaxRate")]
        public decimal TotalTaxRate { get; set; }

        [ExportableValue("marginalTaxRate")]
        public decimal? MarginalTaxRate { get; set; }

        [ExportableValue("totalNetAmount")]
        public decimal TotalNetAmount { get; set; }

        [ExportableValue("providenceUnitaryTax")]
        public decimal ProvidenceUnitaryTax { get; set; }
    }
}
