using System;
using VelbeVik.Interface;

namespace VelbeVik
{
    /// <summary>
    /// Calculation results for taxes of legal bodies
    /// </summary>
    [Serializable]
    public class TaxesLegalBodiesResults
    {
        /// <summary>
        /// Number of days in tax period
        /// </summary>
        public int NumberOfDaysInTaxPeriod { get; set; }

        /// <summary>
        /// Number of days in tax year
        /// </summary>
        public int NumberOfDaysInTaxYear { get; set; }

        /// <summary>
        /// FederalTaxTotal for profits
        /// </summary>
        public decimal ProfitFederalTax { get; set; }

        /// <summary>
        /// Rate for profit special situation Insurance
        /// </summary>
        public decimal ProfitFederalTaxSpecialRate { get; set; }

        /// <summary>
        /// Effektive participation deduction, if the tax is to increase after applying a taxpayer's ProfitFederalParticipationDeductionRate.
        /// </summary>
        public decimal ProfitFederalParticipationDeduction { get; set; }

        /// <summary>
        /// For profits: same as UnitaryTaxRate, min value of cantonal (and municipal and church) tax rates
        /// </summary>
        public decimal ProfitFederalRate { get; set; }

        /// <summary>
        /// round(GewWert * Kt_Satz_EP_Min,ZXX)
        /// </summary>
        public decimal ProfitFederalEffectiveRate { get; set; }

        /// <summary>
        /// ProfitCantonTax + Gem_Steuer + Kirch_Steuer
        /// </summary>
        public decimal ProfitCantonMunicipalityTotalTax { get; set; }

        /// <summary>
        /// Total cantonal tax for profits (rounded and transferred in F01)
        /// </summary>
        public decimal ProfitCantonTax { get; set; }

        /// <summary>
        /// Min of cantonal rate and special cantonal rate (e.g., Insurance)
        /// </summary>
        public decimal ProfitCantonTaxSpecialRate { get; set; }

        /// <summary>
        /// Cantonal rate according T94:Steuersätze:Kanton. Usually 1 unless Canton and municipality and church depency, cantons: SZ, ZG, OW, NW
        /// </summary>
        public decimal ProfitCantonRate { get; set; }

        /// <summary>
        /// same as Kt_Satz_Gem
        /// </summary>
        public decimal ProfitCantonMunicipalityParishRate { get; set; }

        /// <summary>
        /// round(GewWert * Kt_Satz_Teil_P * Kirch_Satz_Gem_EP)
        /// </summary>
        public decimal ProfitCantonEffectiveRate { get; set; }

        /// <summary>
        /// round(GewWert * Kt_Satz_Teil_P * Kirch_Satz_Gem_EP_Ges)
        /// </summary>
        public decimal ProfitCantonMunicipalityParishEffectiveRate { get; set; }

        /// <summary>
        /// Same as <see cref="FederalTax"/>, min taxable profits
        /// </summary>
        public decimal ProfitUnitaryTax { get; set; }

        /// <summary>
        /// For profits: Same as <see cref="FederalRate"/>, if this is higher, than it should be changed to UnitaryTaxRate
        /// </summary>
        public decimal ProfitUnitaryTaxRate { get; set; }

        /// <summary>
        /// same as Kt_Satz_EP_Min_Teil_P
        /// </summary>
        public decimal ProfitUnitaryEffectiveRate { get; set; }

        /// <summary>
        /// round(<see cref="ProfitUnitaryEffectiveRate"/>, ZXX)
        /// </summary>
        public decimal ProfitUnitaryParticipationDeduction { get; set; }

        /// <summary>
        /// Canton coefficient
        /// </summary>
        public decimal ProfitCantonCoefficient { get; set; }

        /// <summary>
        /// same as Gem_Steuer
        /// </summary>
        public decimal ProfitMunicipalityTax { get; set; }

        /// <summary>
        /// Municipality tax surcharge for profit special situation Insurance
        /// </summary>
        public decimal ProfitMunicipalityTaxSpecialRate { get; set; }

        /// <summary>
        /// Municipality tax coefficients
        /// </summary>
        public decimal ProfitMunicipalityCoefficient { get; set; }

        /// <summary>
        /// <see cref="ProfitMunicipalityTax"/> divide by (Taxable profits divide by 100)
        /// </summary>
        public decimal ProfitMunicipalityRate { get; set; }

        /// <summary>
        /// same as Gem_Eff_Steuersatz, same as round(GewWert * Kt_Satz * Gem_Satz_EP,ZXX) divide by (Gewinn/100), denominator is taxable profit, if it is 0, then 100. Always ZXX
        /// </summary>
        public decimal ProfitMunicipalityEffectiveRate { get; set; }

        /// <summary>
        /// same as Kirch_Steuer
        /// </summary>
        public decimal ProfitParishTax { get; set; }

        /// <summary>
        /// Church tax surcharge for profit special situation Insurance
        /// </summary>
        public decimal ProfitParishTaxSpecialRate { get; set; }

        /// <summary>
        /// Church tax coefficients
        /// </summary>
        public decimal ProfitParishCoefficient { get; set; }

        /// <summary>
        /// same as Kirch_Satz_Gem
        /// </summary>
        public decimal ProfitParishRate { get; set; }

        /// <summary>
        /// same as Kirch_Eff_Steuersatz, round(GewWert * Kt_Satz * Kirch_Satz_Gem_EP,ZXX) divide by (Gewinn/100), denominator is taxable profit, if it is 0, then 100. Always ZXX
        /// </summary>
        public decimal ProfitParishEffectiveRate { get; set; }

        /// <summary>
        /// <see cref="ProfitCantonMunicipalityTotalTax"/> + Bund_Steuer
        /// </summary>
        public decimal ProfitTotalTaxes { get; set; }

        /// <summary>
        /// Same as <see cref="FederalMarginalRate"/>
        /// </summary>
        public decimal ProfitMarginalTaxRate { get; set; }
        /// <summary>
        /// TaxDifference Amount, can be non zero only if <see cref="TaxesLegalBodiesParams.DiffAmount"/> is non zero
        /// </summary>
        public decimal ProfitTaxDifference { get; set; }

        /// <summary>
        /// Total cantonal tax for capital (rounded and transferred in F01)
        /// </summary>
        public decimal CapitalCantonTax { get; set; }

        /// <summary>
        /// round((Kt_Besteuerung_Ertrag * EigenKapBasis_Kt_Satz / 100) - CapitalCantonImputationAmount, ZXX)
        /// </summary>
        public decimal CapitalCantonGrossTax { get; set; }

        /// <summary>
        /// round(<see cref="ProfitCantonTax"/> * Annex_I_Kt_Satz_Gem[MuenstID] / Annex_I_Kt_Satz_Total[MuenstID],ZXX)
        /// </summary>
        public decimal CapitalCantonImputationAmount { get; set; }

        /// <summary>
        /// same as Kt_Satz
        /// </summary>
        public decimal CapitalCantonRate { get; set; }

        /// <summary>
        /// round(<see cref="CapitalCantonEffectiveRate"/> + <see cref="CapitalMunicipalityEffectiveRate"/> + <see cref="CapitalParishEffectiveRate"/>, ZXX)
        /// </summary>
        public decimal CapitalCantonMunicipalityParishRate { get; set; }
        /// <summary>
        /// round(Besteuerung_Kapital * Kt_Satz / 100, ZXX)
        /// </summary>
        public decimal CapitalCantonEffectiveRate { get; set; }
        /// <summary>
        /// round(Besteuerung_Kapital * Kt_Satz_EP_Ges / 100, ZXX)
        /// </summary>
        public decimal CapitalCantonMunicipalityParishEffectiveRate { get; set; }
        /// <summary>
        /// Min federative tax
        /// </summary>
        public decimal CapitalUnitaryTax { get; set; }
        /// <summary>
        /// Same as <see cref="CapitalCantonRate"/>
        /// </summary>
        public decimal CapitalUnitaryTaxRate { get; set; }
        /// <summary>
        /// round(EigenKapBasis_FE_gr_total * Kt_Satz_EP_Min / 100, Zif)
        /// </summary>
        public decimal CapitalUnitaryEffectiveRate { get; set; }
        /// <summary>
        /// same as Eigenkapitalsteuer, optimized using Kt_Teilbesteuerung
        /// </summary>
        public decimal CapitalUnitaryParticipationDeduction { get; set; }
        /// <summary>
        /// Municipality tax for capital
        /// </summary>
        public decimal CapitalMunicipalityTax { get; set; }
        /// <summary>
        /// round(Gem_Satz_BestWert * Gem_Satz_EK_Gr / 100,ZXX)
        /// </summary>
        public decimal CapitalMunicipalityGrossTax { get; set; }
        /// <summary>
        /// round(Gem_Satz_BestWert * Annex_I_Kt_S_Gem / Annex_I_Kt_S_Tot,ZXX)
        /// </summary>
        public decimal CapitalMunicipalityImputationAmount { get; set; }
        /// <summary>
        /// same as Gem_Satz_BestWert
        /// </summary>
        public decimal CapitalMunicipalityRate { get; set; }
        /// <summary>
        /// round(Gem_satz_BestWert * Gem_satz_EK / 100, ZXX)
        /// </summary>
        public decimal CapitalMunicipalityEffectiveRate { get; set; }
        /// <summary>
        /// Church tax for capital
        /// </summary>
        public decimal CapitalParishTax { get; set; }
        /// <summary>
        /// round(Kirch_Satz_BestWert * Kirch_Satz_Gem_EK_Gr / 100, ZXX)
        /// </summary>
        public decimal CapitalParishGrossTax { get; set; }
        /// <summary>
        /// round(Kirch_Satz_BestWert * Annex_I_Kt_S_Gem / Annex_I_Tot_Satz, ZXX)
        /// </summary>
        public decimal CapitalParishImputationAmount { get; set; }
        /// <summary>
        /// same as Kirch_Satz_BestWert
        /// </summary>
        public decimal CapitalParishRate { get; set; }
        /// <summary>
        /// round(Kirch_satz_BestWert * Kirch_satz_Gem_EK / 100, ZXX)
        /// </summary>
        public decimal CapitalParishEffectiveRate { get; set; }
        /// <summary>
        /// same as Steuer_EK
        /// </summary>
        public decimal CapitalTotalTaxes { get; set; }
        /// <summary>
        /// same as Steuer_EK_GR
        /// </summary>
        public decimal CapitalMarginalTaxRate { get; set; }

        /// <summary>
        /// TaxDifference Amount, can be non zero only if <see cref="TaxesLegalBodiesParams.DiffAmount"/> is non zero
        /// </summary>
        public decimal CapitalTaxDifference { get; set; }

        /// <summary>
        /// same as Kt_Steuerfuss
        /// </summary>
        public decimal CapitalCantonCoefficient { get; set; }

        /// <summary>
        /// same as Kt_Steuerfuss_Text
        /// </summary>
        public string CantonCoefficientText { get; set; }

        /// <summary>
        /// same as Gem_Steuerfuss
        /// </summary>
        public decimal CapitalMunicipalityCoefficient { get; set; }

        /// <summary>
        /// same as Gem_Steuerfuss_Text
        /// </summary>
        public string MunicipalityCoefficientText { get; set; }

        /// <summary>
        /// same as Kirch_Steuerfuss
        /// </summary>
        public decimal CapitalParishCoefficient { get; set; }

        /// <summary>
        /// same as Kirch_Steuerfuss_Text
        /// </summary>
        public string ParishCoefficientText { get; set; }

        /// <summary>
        /// Minimal capital tax for real estates
        /// </summary>
        public decimal MinimalTaxRealEstate { get; set; }

        /// <summary>
        /// Minimal capital tax for gross income
        /// </summary>
        public decimal MinimalTaxGrossIncome { get; set; }

        /// <summary>
        /// always 0
        /// </summary>
        public decimal MinimalTaxNet { get; set; }

        /// <summary>
        /// same as EBK_Ind
        /// </summary>
        public bool ImputationCapitalTax { get; set; }

        /// <summary>
        /// ProfitTotalTaxes + <see cref="CapitalTotalTaxes"/>
        /// </summary>
        public decimal TotalTaxes { get; set; }
        /// <summary>
        /// <see cref="ProfitTaxableRealEstates"/> divide by "Number of days in tax period" multiply by "Number of days in tax year"
        /// </summary>
        public decimal TaxableProfitRealEstates { get; set; }
        /// <summary>
        /// <see cref="ProfitTaxableSpecialRateForCanton"/> divide by "Number of days in tax period" multiply by "Number of days in tax year"
        /// </summary>
        public decimal TaxableProfitSpecialRateCanton { get; set; }
        /// <summary>
        /// same as Bel_Beteiligungsabzug
        /// </summary>
        public bool HasParticipationDeductionCapital { get; set; }
        /// <summary>
        /// Federative participation deduction
        /// </summary>
        public decimal ParticipationDeductionFederation { get; set; }
        /// <summary>
        /// Cantonal participation deduction
        /// </summary>
        public decimal ParticipationDeductionCanton { get; set; }
        /// <summary>
        /// Capital participation deduction
        /// </summary>
        public decimal ParticipationDeductionCapital { get; set; }
        /// <summary>
        /// Reduced federative profits
        /// </summary>
        public decimal? RatedefProfitFederal { get; set; }
        /// <summary>
        /// Cantonal reduced profits
        /// </summary>
        public decimal? RatedefProfitCanton { get; set; }
        /// <summary>
        /// Reduced capital
        /// </summary>
        public decimal? RatedefCapital { get; set; }

        /// <summary>
        /// Coefficients for profits and capital
        /// </summary>
        public TaxCoefficientsProfitCapital TaxCoefficients { get; set; }
    }
}
