/*
 * Holds computed canton, municipality and parish tax figures as a mutable property bag with no
 * logic of its own: amounts, rates, coefficients, reductions, marginal rates and variable taxes.
 * Every property is public get/set and tagged with an ExportableValue key string that is written
 * separately from the property name, so renaming a property leaves its key unchanged. Numeric
 * properties are non-nullable decimals that start at 0. The four coefficient text properties start
 * as null.
 */
using System;
using LorroTia.SelneRel.BusinessObjects.Export;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	/// <summary>
	/// Serializable lets .NET runtime serializers persist the object, so any property added later
	/// must also be of a serializable type.
	/// </summary>
	[Serializable]
	public class AssetTaxesResult
	{
		/// <summary>
		/// Kantonale Steuer vor Abzug der Kinderentlastung
		/// </summary>
		[ExportableValue("cantonUnitaryTax")]
		public decimal CantonUnitaryTax { get; set;	}

		/// <summary>
		/// Kommunale und Kirchensteuern vor Abzug der Kinderentlastung
		/// </summary>
		[ExportableValue("cantonMunicipalityParishTaxTotal")]
		public decimal CantonMunicipalityParishTaxTotal { get; set; }

		/// <summary>
		/// Kantonaler Einheitssteuersatz
		/// </summary>
		[ExportableValue("cantonUnitaryTaxRateFull")]
		public decimal CantonUnitaryTaxRateFull { get; set; }

		/// <summary>
		/// Reduced variant of the full unitary rate; the class keeps both side by side and enforces
		/// no relation between them.
		/// </summary>
		[ExportableValue("cantonUnitaryTaxRateReduced")]
		public decimal CantonUnitaryTaxRateReduced { get; set; }

		[ExportableValue("cantonTax")]
		public decimal CantonTax { get; set; }

		[ExportableValue("cantonRate")]
		public decimal CantonRate { get; set; }

		[ExportableValue("cantonRatePart")]
		public decimal CantonRatePart { get; set; }

		[ExportableValue("cantonRateRegular")]
		public decimal CantonRateRegular { get; set; }

		[ExportableValue("cantonTaxableRegular")]
		public decimal CantonTaxableRegular { get; set; }

		/// <summary>
		/// Taxable base split into regular and privileged parts, each in its own field; nothing
		/// here ties them to CantonTax.
		/// </summary>
		[ExportableValue("cantonTaxablePrivileged")]
		public decimal CantonTaxablePrivileged { get; set; }

		[ExportableValue("cantonCoefficient")]
		public decimal CantonCoefficient { get; set; }

		/// <summary>
		/// String counterpart of the numeric coefficient; it stays null until set, so readers must
		/// allow for null.
		/// </summary>
		[ExportableValue("cantonCoefficientText")]
		public string CantonCoefficientText { get; set; }

		[ExportableValue("cantonIndex")]
		public decimal CantonIndex { get; set; }

		[ExportableValue("cantonChildrenReduction")]
		public decimal CantonChildrenReduction { get; set; }

		[ExportableValue("cantonReduction")]
		public decimal CantonReduction { get; set; }

		[ExportableValue("municipalityTax")]
		public decimal MunicipalityTax { get; set; }

		[ExportableValue("municipalityReduction")]
		public decimal MunicipalityReduction { get; set; }

		[ExportableValue("municipalityCoefficient")]
		public decimal MunicipalityCoefficient { get; set; }

		[ExportableValue("municipalityCoefficientText")]
		public string MunicipalityCoefficientText { get; set; }

		[ExportableValue("municipalityIndex")]
		public decimal MunicipalityIndex { get; set; }

		[ExportableValue("municipalityRate")]
		public decimal MunicipalityRate { get; set; }

		[ExportableValue("parishTaxTotal")]
		public decimal ParishTaxTotal { get; set; }

		[ExportableValue("parishReduction")]
		public decimal ParishReduction { get; set; }

		[ExportableValue("parishTax")]
		public decimal ParishTax { get; set; }

		/// <summary>
		/// Spouse parish values have their own amount, coefficient and coefficient text fields,
		/// separate from the main parish ones.
		/// </summary>
		[ExportableValue("parishTaxSpouse")]
		public decimal ParishTaxSpouse { get; set; }

		[ExportableValue("parishCoefficient")]
		public decimal ParishCoefficient { get; set; }

		[ExportableValue("parishCoefficientText")]
		public string ParishCoefficientText { get; set; }

		[ExportableValue("parishCoefficientSpouse")]
		public decimal ParishCoefficientSpouse { get; set; }

		[ExportableValue("parishCoefficientSpouseText")]
		public string ParishCoefficientSpouseText { get; set; }

		[ExportableValue("parishRate")]
		public decimal ParishRate { get; set; }

		/// <summary>
		/// Grenzsteuersatz
		/// </summary>
		[ExportableValue("marginalTaxRate")]
		public decimal MarginalTaxRate { get; set; }

        /// <summary>
        /// Marginal rate per level, next to the single MarginalTaxRate above; the class derives
        /// none of them from the others.
        /// </summary>
        [ExportableValue("cantonMarginalRate")]
        public decimal CantonMarginalRate { get; set; }

        [ExportableValue("municipalityMarginalRate")]
        public decimal MunicipalityMarginalRate { get; set; }

        [ExportableValue("parishMarginalRate")]
        public decimal ParishMarginalRate { get; set; }

        /// <summary>
        /// Ausgleichsbetrag
        /// </summary>
        [ExportableValue("taxDifference")]
		public decimal TaxDifference { get; set; }

		// Steuerbetrag total, Summe aus varibler und progressiver Besteuerung
		[ExportableValue("taxTotal")]
		public decimal TaxTotal { get; set; }

		// variabler Steuerbetrag
		[ExportableValue("cantonVariableTax")]
		public decimal CantonVariableTax { get; set; }

		/// <summary>
		/// Variable tax per level alongside CantonVariableTax; like every numeric field here it is
		/// 0 when never assigned.
		/// </summary>
		[ExportableValue("municipalityVariableTax")]
		public decimal MunicipalityVariableTax { get; set; }

		[ExportableValue("parishVariableTax")]
		public decimal ParishVariableTax { get; set; }
	}
}
