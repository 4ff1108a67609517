using System;
using VelbeVik.Interface;

namespace VelbeVik
{
    /// <summary>
    /// Calculation results for income taxe
    /// </summary>
    [Serializable]
    public class TaxesIncomeResults
    {
        /// <summary>
        /// CantonalTaxTotal + MunicipalTaxTotal + ParishTaxTotal
        /// </summary>
        public decimal CantonMunicipalityParishTaxTotal { get; set; }

        /// <summary>
        /// FederalTax + CantonMunicipalityParishTaxTotal
        /// </summary>
        public decimal TaxTotal { get; set; }

        /// <summary>
        /// Federative tax for whole year (in F01 12/14/16/18)
        /// </summary>
        public decimal FederalTax { get; set; }

        /// <summary>
        /// same as Bund_steuerbetr
        /// </summary>
        public decimal FederalGrossTax { get; set; }

        /// <summary>
        /// same as Bund_steuerb_norm
        /// </summary>
        public decimal FederalTaxableRegular { get; set; }

        /// <summary>
        /// same as Bund_steuerb_priv
        /// </summary>
        public decimal FederalTaxablePrivileged { get; set; }

        /// <summary>
        /// same as Kt_Satz
        /// </summary>
        public decimal FederalRate { get; set; }

        /// <summary>
        /// same as Bund_kt_satz_gr
        /// </summary>
        public decimal FederalMarginalRate { get; set; }

        /// <summary>
        /// same as Bund_red_kind
        /// </summary>
        public decimal FederalChildrenReduction { get; set; }

        /// <summary>
        /// TotalTaxUnitaryTax
        /// </summary>
        public decimal CantonUnitaryTax { get; set; }

        /// <summary>
        /// SatzVolleinAInt
        /// </summary>
        public decimal CantonUnitaryTaxRateFull { get; set; }

        /// <summary>
        /// SatzVoll full rate for single person, if otherwise, inverted with <see cref="CantonUnitaryTaxRateReduced"/>
        /// </summary>
        public decimal CantonUnitaryTaxRateReduced { get; set; }

        /// <summary>
        /// cantonal basic rate
        /// </summary>
        public decimal CantonTax { get; set; }

        /// <summary>
        /// Same as <see cref="MunicipalityVariableTax"/> for Canton
        /// </summary>
        public decimal CantonVariableTax { get; set; }

        /// <summary>
        /// same as <see cref="MunicipalityFixTax"/> for Canton
        /// </summary>
        public decimal CantonFixTax { get; set; }

        /// <summary>
        /// reduction
        /// </summary>
        public decimal CantonReduction { get; set; }

        /// <summary>
        /// cantonal rate for regular taxable income
        /// </summary>
        public decimal CantonRate { get; set; }

        /// <summary>
        /// marginal rate for regular taxable income
        /// </summary>
        public decimal CantonMarginalRate { get; set; }

        /// <summary>
        /// Canton Rate regular (cantonal ordinary basic tax with TaxCoefficientsIncomeAsset.DoOrdS = true)
        /// </summary>
        public decimal CantonRateRegular { get; set; }

        /// <summary>
        /// Canton Rate Part P (same as Kt_Satz_Teil_P)
        /// </summary>
        public decimal CantonRatePartP { get; set; }

        /// <summary>
        /// Canton Rate part B (same as Kt_Satz_Teil_B)
        /// </summary>
        public decimal CantonRatePartB { get; set; }

        /// <summary>
        /// same as Kt_taxb_norm
        /// </summary>
        public decimal CantonTaxableRegular { get; set; }

        /// <summary>
        /// same as Kt_taxb-priv norm
        /// </summary>
        public decimal CantonTaxablePrivileged { get; set; }
        /// <summary>
        /// Canton coefficient
        /// </summary>
        public decimal CantonCoefficient { get; set; }
        /// <summary>
        /// Canton coefficient in text format
        /// </summary>
        public string CantonCoefficientText { get; set; }
        /// <summary>
        /// Canton index
        /// </summary>
        public decimal CantonIndex { get; set; }
        /// <summary>
        /// Canton children reduction
        /// </summary>
        public decimal CantonChildrenReduction { get; set; }

        /// <summary>
        /// Municipality tax total. Is 0 if no municipality tax exists
        /// </summary>
        public decimal MunicipalityTax { get; set; }

        /// <summary>
        /// Variable municipality tax
        /// </summary>
        public decimal MunicipalityVariableTax { get; set; }

        /// <summary>
        /// Fixed municipality tax
        /// </summary>
        public decimal MunicipalityFixTax { get; set; }

        /// <summary>
        /// Reduction
        /// </summary>
        public decimal MunicipalityReduction { get; set; }

        /// <summary>
        /// Municipality coefficient, similar to $MuenstResultContainer.Steuerfuss
        /// </summary>
        public decimal MunicipalityCoefficient { get; set; }
        /// <summary>
        /// Municipality coefficient in text format
        /// </summary>
        public string MunicipalityCoefficientText { get; set; }
        /// <summary>
        /// Municipality index
        /// </summary>
        public decimal MunicipalityIndex { get; set; }
        /// <summary>
        /// same as Gem_Satz
        /// </summary>
        public decimal MunicipalityRate { get; set; }

        /// <summary>
        /// same as Gem_satz_gr
        /// </summary>
        public decimal MunicipalityMarginalRate { get; set; }

        /// <summary>
        /// ParishTax + ParishTaxSpouse
        /// </summary>
        public decimal ParishTaxTotal { get; set; }

        /// <summary>
        /// same as T_Steuer_Kirche
        /// </summary>
        public decimal ParishTax { get; set; }

        /// <summary>
        /// same as T_Steuer_Kirche_Ehepartner
        /// </summary>
        public decimal ParishTaxSpouse { get; set; }

        /// <summary>
        /// same as Kirch_Steuerfuss
        /// </summary>
        public decimal ParishCoefficient { get; set; }
        /// <summary>
        /// Parish coefficient in text format
        /// </summary>
        public string ParishCoefficientText { get; set; }
        /// <summary>
        /// Spouse coefficient
        /// </summary>
        public decimal ParishCoefficientSpouse { get; set; }
        /// <summary>
        /// Spouse coefficient in text format
        /// </summary>
        public string ParishCoefficientSpouseText { get; set; }
        /// <summary>
        /// same as Kirch_Satz
        /// </summary>
        public decimal ParishFixTax { get; set; }

        /// <summary>
        /// same as Kirch_Satz_Flex
        /// </summary>
        public decimal ParishVariableTax { get; set; }

        /// <summary>
        /// reduction for ParishRate
        /// </summary>
        public decimal ParishReduction { get; set; }

        /// <summary>
        /// same as Kirch_Satz_Flex_Ehe
        /// </summary>
        public decimal ParishFixTaxSpouse { get; set; }

        /// <summary>
        /// same as Kirch_satz_Ehe
        /// </summary>
        public decimal ParishRate { get; set; }

        /// <summary>
        /// same as Kirch_Steuerfuss_GR
        /// </summary>
        public decimal ParishMarginalRate { get; set; }

        /// <summary>
        /// same as Steuer_Fehlbetrag
        /// </summary>
        public decimal MarginalTaxRate { get; set; }

        /// <summary>
        /// TaxDifference Amount, can be non zero only if <see cref="TaxesIncomeParams.DiffAmount"/> is non zero, only for SZ
        /// </summary>
        public decimal TaxDifference { get; set; }

        /// <summary>
        /// Coefficients for taxes of income and assets
        /// </summary>
        public TaxCoefficientsIncomeAsset TaxCoefficients { get; set; }
    }
}
