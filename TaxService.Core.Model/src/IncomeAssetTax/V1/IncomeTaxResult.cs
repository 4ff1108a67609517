using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeAssetTax.V1
{
    /// <summary>
    /// V1 income tax result. It adds marginal rates and a split of cantonal income into regular and
    /// privileged parts.
    /// </summary>
    public class IncomeTaxResult : ResultBase<IncomeTaxStatusCode>
    {
        /// <summary>
        /// Total of municipal, cantonal and parish tax in CHF
        /// </summary>
        public decimal CantonMunicipalityParishTaxTotal { get; set; }

        /// <summary>
        /// Simple national tax in CHF - details see Excel sheet '10 Tarif DBSt'
        /// </summary>
        public decimal FederalTax { get; set; }

        /// <summary>
        /// gross tax
        /// </summary>
        public decimal FederalGrossTax { get; set; }

        /// <summary>
        /// Federal counterpart of CantonTaxableRegular: the regular, non-privileged share of
        /// taxable income.
        /// </summary>
        public decimal FederalTaxableRegular { get; set; }

        /// <summary>
        /// Percentage of total national tax according to tariff
        /// </summary>
        public decimal FederalRate { get; set; }

        /// <summary>
        /// Marginal rate for given bracket
        /// </summary>
        public decimal FederalMarginalRate { get; set; }
        
        /// <summary>
        /// Reduction for each child of the federal tax (not used)
        /// </summary>
        public decimal FederalChildrenReduction { get; set; }

        /// <summary>
        /// Unitary part of the total cantonal tax in CHF
        /// </summary>
        public decimal CantonUnitaryTax { get; set; }

        /// <summary>
        /// Rate of the unitary part of total cantonal tax
        /// </summary>
        public decimal CantonUnitaryTaxRateFull { get; set; }
        
        /// <summary>
        /// Reduced rate of the unitary part of total cantonal tax
        /// </summary>
        public decimal CantonUnitaryTaxRateReduced { get; set; }

        /// <summary>
        /// Total cantonal tax in CHF
        /// </summary>
        public decimal CantonTax { get; set; }

        /// <summary>
        /// Variable part of cantonal tax in CHF
        /// </summary>
        public decimal CantonVariableTax { get; set; }

        /// <summary>
        /// Applying rate for total cantonal tax 
        /// </summary>
        public decimal CantonRate { get; set; }

        /// <summary>
        /// Marginal rate for given bracket
        /// </summary>
        public decimal CantonMarginalRate { get; set; }
        
        /// <summary>
        /// Applying rate for the regular part of the total cantonal income tax in BE.
        /// </summary>
        public decimal CantonRateRegular { get; set; }
        
        /// <summary>
        /// Applying rate for the dividend part of the total cantonal income tax in BE.
        /// </summary>
        public decimal CantonRatePartP { get; set; }
        
        /// <summary>
        /// Applying rate for the capital gains part of the total cantonal income tax in BE.
        /// </summary>
        public decimal CantonRatePartB { get; set; }

        /// <summary>
        /// Regular part of the taxable income in BE.
        /// </summary>
        public decimal CantonTaxableRegular { get; set; }

        /// <summary>
        /// Dividend and capital gains part of the taxable income in BE.
        /// </summary>
        public decimal CantonTaxablePrivileged { get; set; }
        
        /// <summary>
        /// Coefficient for the total cantonal tax
        /// </summary>
        public decimal CantonCoefficient { get; set; }

        /// <summary>
        /// Unknown, probably also something with coefficient
        /// </summary>
        public decimal CantonIndex { get; set; }

        /// <summary>
        /// Reduction in total cantonal tax for each child, where tax for head of a taxation party is more than SFr 2000,– to support post education, where both parents see a decrease in income 
        /// </summary>
        public decimal CantonChildrenReduction { get; set; }

        /// <summary>
        /// Constant part of total cantonal tax in CHF (Exegesen: "proportionaler Anteil")
        /// </summary>
        public decimal CantonFixTax { get; set; }
        
        /// <summary>
        /// Total municipal tax in CHF
        /// </summary>
        public decimal MunicipalityTax { get; set; }

        /// <summary>
        /// Variable part of municipal tax in CHF
        /// </summary>
        public decimal MunicipalityVariableTax { get; set; }

        /// <summary>
        /// Coefficient which will be multiplied by the variable part of the cantonal tax to receive the variable part of the municipal tax
        /// </summary>
        public decimal MunicipalityCoefficient { get; set; }

        /// <summary>
        /// Index: an index applied on the municipal tax
        /// </summary>
        public decimal MunicipalityIndex { get; set; }

        /// <summary>
        /// Constant part of hte municipal tax (Exegesen: "proportionaler Anteil")
        /// </summary>
        public decimal MunicipalityFixTax { get; set; }

        /// <summary>
        /// Applying rate for total municipal tax 
        /// </summary>
        public decimal MunicipalityRate { get; set; }

        /// <summary>
        /// Marginal rate for given bracket
        /// </summary>
        public decimal MunicipalityMarginalRate { get; set; }
        
        /// <summary>
        /// Total parish tax in CHF
        /// </summary>
        public decimal ParishTaxTotal { get; set; }

        /// <summary>
        /// Coefficient which will be multiplied with the simple national tax to receive propotional part of the church tax
        /// </summary>
        public decimal ParishCoefficient { get; set; }

        /// <summary>
        /// Coefficient for spouse
        /// </summary>
        public decimal ParishCoefficientSpouse { get; set; }
        
        /// <summary>
        /// Applying rate for total parish tax 
        /// </summary>
        public decimal ParishRate { get; set; }
        
        /// <summary>
        /// Marginal rate for given bracket
        /// </summary>
        public decimal ParishMarginalRate { get; set; }
        
        /// <summary>
        /// Rate of simple progressive tax
        /// </summary>
        public decimal MarginalTaxRate { get; set; }

        /// <summary>
        /// Total federal, cantonal and municipal taxes in CHF
        /// </summary> 
        public decimal TaxTotal { get; set; }
    }
}
