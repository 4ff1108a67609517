using LorroTia.SelneRel.BusinessObjects.Export;
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// Calculation result for incomes and taxes.
    /// </summary>
    [Serializable]
    public class IncomeTaxesResult
    {
        #region Properties

        /// <summary>
        /// Federal gross tax.
        /// Federal income tax before regulation allowance reduction, becomes tax
        /// to paid to the federal tax office (Wildegg).
        /// +  6.5% of the Federal net tax for corporations, included within the Federal Tax.
        /// </summary>
        [ExportableValue("federalGrossTax")]
        public decimal FederalGrossTax { get; set; }

        /// <summary>
        /// Federal tax. Tax to be paid to the Federal Tax office (Wildegg).
        /// </summary>
        [ExportableValue("federalTax")]
        public decimal FederalTax { get; set; }

        /// <summary>
        /// The federal rate
        /// </summary>
        [ExportableValue("federalRate")]
        public decimal FederalRate { get; set; }

        /// <summary>
        /// Taxable income regular
        /// </summary>
        [ExportableValue("federalTaxableRegular")]
        public decimal FederalTaxableRegular { get; set; }

        /// <summary>
        /// Taxable income priviledged
        /// </summary>
        [ExportableValue("federalTaxablePrivileged")]
        public decimal FederalTaxablePrivileged { get; set; }

        /// <summary>
        /// The federal children reduction
        /// </summary>
        [ExportableValue("federalChildrenReduction")]
        public decimal FederalChildrenReduction { get; set; }

        /// <summary>
        /// The canton unitary tax
        /// </summary>
        [ExportableValue("cantonUnitaryTax")]
        public decimal CantonUnitaryTax { get; set; }

        /// <summary>
        /// The canton unitary tax rate full
        /// </summary>
        [ExportableValue("cantonUnitaryTaxRateFull")]
        public decimal CantonUnitaryTaxRateFull { get; set; }

        /// <summary>
        /// The canton unitary tax rate reduced
        /// </summary>
        [ExportableValue("cantonUnitaryTaxRateReduced")]
        public decimal CantonUnitaryTaxRateReduced { get; set; }

        /// <summary>
        /// Canton tax Total.
        /// </summary>
        [ExportableValue("cantonMunicipalityParishTaxTotal")]
        public decimal CantonMunicipalityParishTaxTotal { get; set; }

        /// <summary>
        /// Canton tax. Base tax to be paid as Canton.
        /// </summary>
        [ExportableValue("cantonTax")]
        public decimal CantonTax { get; set; }

        /// <summary>
        /// Canton variable tax. Canton tax * CantonIndex.
        /// </summary>
        [ExportableValue("cantonVariableTax")]
        public decimal CantonVariableTax { get; set; }

        /// <summary>
        /// The canton fix tax
        /// </summary>
        [ExportableValue("cantonFixTax")]
        public decimal CantonFixTax { get; set; }

        /// <summary>
        /// The reduction for the canton tax.
        /// </summary>
        [ExportableValue("cantonReduction")]
        public decimal CantonReduction { get; set; }

        /// <summary>
        /// The canton rate
        /// </summary>
        [ExportableValue("cantonRate")]
        public decimal CantonRate { get; set; }

        /// <summary>
        /// The canton rate regular
        /// </summary>
        [ExportableValue("cantonRateRegular")]
        public decimal CantonRateRegular { get; set; }

        /// <summary>
        /// The canton rate part P
        /// </summary>
        [ExportableValue("cantonRatePartP")]
        public decimal CantonRatePartP { get; set; }

        /// <summary>
        /// The canton rate part B
        /// </summary>
        [ExportableValue("cantonRatePartB")]
        public decimal CantonRatePartB { get; set; }

        /// <summary>
        /// The taxable income on canton base canton tax regular
        /// </summary>
        [ExportableValue("cantonTaxableRegular")]
        public decimal CantonTaxableRegular { get; set; }

        /// <summary>
        /// The taxable income on canton base canton tax priviledged
        /// </summary>
        [ExportableValue("cantonTaxablePrivileged")]
        public decimal CantonTaxablePrivileged { get; set; }

        /// <summary>
        /// The canton coefficient
        /// </summary>
        [ExportableValue("cantonCoefficient")]
        public decimal CantonCoefficient { get; set; }

        /// <summary>
        /// The canton coefficient text
        /// </summary>
        [ExportableValue("cantonCoefficientText")]
        public string CantonCoefficientText { get; set; }

        /// <summary>
        /// The variant of the canton
        /// </summary>
        [ExportableValue("cantonIndex")]
        public decimal CantonIndex { get; set; }

        /// <summary>
        /// Canton children reduction
        /// </summary>
        [ExportableValue("cantonChildrenReduction")]
        public decimal CantonChildrenReduction { get; set; }

        /// <summary>
        /// Community Tax
        /// </summary>
        [ExportableValue("municipalityTax")]
        public decimal MunicipalityTax { get; set; }

        /// <summary>
        /// Community variable tax.
        /// </summary>
        [ExportableValue("municipalityVariableTax")]
        public decimal MunicipalityVariableTax { get; set; }

        /// <summary>
        /// Community fix tax.
        /// </summary>
        [ExportableValue("municipalityFixTax")]
        public decimal MunicipalityFixTax { get; set; }

        /// <summary>
        /// Reduction, Community
        /// </summary>
        [ExportableValue("municipalityReduction")]
        public decimal MunicipalityReduction { get; set; }

        /// <summary>
        /// Coefficient, Community
        /// </summary>
        [ExportableValue("municipalityCoefficient")]
        public decimal MunicipalityCoefficient { get; set; }

        /// <summary>
        /// Coefficient text, Community
        /// </summary>
        [ExportableValue("municipalityCoefficientText")]
        public string MunicipalityCoefficientText { get; set; }

        /// <summary>
        /// Index, Community
        /// </summary>
        [ExportableValue("municipalityIndex")]
        public decimal MunicipalityIndex { get; set; }

        /// <summary>
        /// Rate, Community
        /// </summary>
        [ExportableValue("municipalityRate")]
        public decimal MunicipalityRate { get; set; }

        /// <summary>
        /// Parish tax total
        /// </summary>
        [ExportableValue("parishTaxTotal")]
        public decimal ParishTaxTotal { get; set; }

        /// <summary>
        /// Reduction, parish
        /// </summary>
        [ExportableValue("parishReduction")]
        public decimal ParishReduction { get; set; }

        /// <summary>
        /// The parish tax
        /// </summary>
        public decimal ParishTax { get; set; }

        /// <summary>
        /// Parish tax for the spouse
        /// </summary>
        public decimal ParishTaxSpouse { get; set; }

        /// <summary>
        /// Parish coefficienct
        /// </summary>
        [ExportableValue("parishCoefficient")]
        public decimal ParishCoefficient { get; set; }

        /// <summary>
        /// Parish coefficient for the household taxation of the spouse.
        /// </summary>
        [ExportableValue("parishCoefficientSpouse")]
        public decimal ParishCoefficientSpouse { get; set; }

        /// <summary>
        /// Parish coefficient text
        /// </summary>
        [ExportableValue("parishCoefficientText")]
        public string ParishCoefficientText { get; set; }

        /// <summary>
        /// Parish coefficient text for the household taxation of the spouse.
        /// </summary>
        [ExportableValue("parishCoefficientSpouseText")]
        public string ParishCoefficientSpouseText { get; set; }

        /// <summary>
        /// Parish fix tax
        /// </summary>
        public decimal ParishFixTax { get; set; }

        /// <summary>
        /// Parish fix tax for the household taxation of the spouse.
        /// </summary>
        public decimal ParishFixTaxSpouse { get; set; }

        /// <summary>
        /// Parish rate
        /// </summary>
        [ExportableValue("parishRate")]
        public decimal ParishRate { get; set; }

        /// <summary>
        /// Marginal tax rate
        /// </summary>
        [ExportableValue("marginalTaxRate")]
        public decimal MarginalTaxRate { get; set; }

        /// <summary>
        /// federal marginal rate
        /// </summary>
        [ExportableValue("federalMarginalRate")]
        public decimal FederalMarginalRate { get; set; }

        /// <summary>
        /// Canton marginal rate
        /// </summary>
        [ExportableValue("cantonMarginalRate")]
        public decimal CantonMarginalRate { get; set; }

        /// <summary>
        /// Community marginal rate
        /// </summary>
        [ExportableValue("municipalityMarginalRate")]
        public decimal MunicipalityMarginalRate { get; set; }

        /// <summary>
        /// Parish marginal rate
        /// </summary>
        [ExportableValue("parishMarginalRate")]
        public decimal ParishMarginalRate { get; set; }

        /// <summary>
        /// Tax difference
        /// </summary>
        [ExportableValue("taxDifference")]
        public decimal TaxDifference { get; set; }

        /// <summary>
        /// Total Tax
        /// </summary>
        [ExportableValue("taxTotal")]
        public decimal TaxTotal { get; set; }

        /// <summary>
        /// Unitary tax income tax of the canton
        /// </summary>
        [ExportableValue("incomeUnitaryTax")]
        public decimal IncomeUnitaryTax { get; set; }

        /// <summary>
        /// Unitary tax asset tax of the canton
        /// </summary>
        [ExportableValue("assetsUnitaryTax")]
        public decimal AssetsUnitaryTax { get; set; }

        /// <summary>
        /// Variable parish tax.
        /// </summary>
        [ExportableValue("parishVariableTax")]
        public decimal ParishVariableTax { get; set; }

        #endregion
    }
}
