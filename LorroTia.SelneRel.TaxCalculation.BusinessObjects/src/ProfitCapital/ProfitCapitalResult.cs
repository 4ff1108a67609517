/*
 * Holds the results of a profit and capital tax calculation as plain data. Each
 * ProfitCapitalTaxPayerResult owns a collection of ProfitCapitalDomicileResult entries. Each
 * domicile entry points to a detail result, a taxable-value result, a taxes result and a
 * TaxReformOasiFinancing result. The classes have no logic of their own: the code that builds a
 * result sets the values, and the Exportable attributes give the names under which properties,
 * child objects and child lists are exported. Every class except Patentbox is marked Serializable.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital
{
    /// <summary>
    /// Root of one taxpayer's result. TaxPayerTotal is a single stored figure that sits beside the
    /// per-domicile breakdown in DomicileResults. Nothing in this class links the two, so the code
    /// that fills the object decides whether they agree.
    /// </summary>
    [Serializable]
    public class ProfitCapitalTaxPayerResult
    {
        /// <summary>
        /// Creating the collection here means DomicileResults is never null on a new instance.
        /// Because its setter is private, callers add domiciles to this collection rather than
        /// assigning a new one.
        /// </summary>
        public ProfitCapitalTaxPayerResult()
        {
            DomicileResults = new Collection<ProfitCapitalDomicileResult>();
        }
        [ExportableValue("taxpayerTotal")]
        public decimal TaxPayerTotal { get; set; }
        
        /// <summary>
        /// Marks TaxPayerId as the export primary key of a taxpayer record rather than as an
        /// ordinary named value.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int TaxPayerId { get; set; }
        
        /// <summary>
        /// ExportableEnumKey gives the enum value a second export name, legalFormTypeCode, besides
        /// legalFormType. The same pattern appears on every exported enum-typed property in these
        /// files.
        /// </summary>
        [ExportableValue("legalFormType", ExportableEnumKey = "legalFormTypeCode")]
        public LegalFormType LegalFormType { get; set; }

        /// <summary>
        /// Exported as a list named domiciles whose entries are named domicile.
        /// </summary>
        [ExportableChildList("domiciles", "domicile")]
        public Collection<ProfitCapitalDomicileResult> DomicileResults { get; private set; }
    }

    /// <summary>
    /// Result for one domicile of the taxpayer. The four child objects group detail figures,
    /// taxable values, taxes and the TaxReformOasiFinancing figures. No constructor creates them,
    /// so each stays null until assigned.
    /// </summary>
    [Serializable]
    public class ProfitCapitalDomicileResult
    {
        /// <summary>
        /// Export primary key of a domicile entry, in the same way TaxPayerId keys the taxpayer
        /// record.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int DomicileId { get; set; }

        [ExportableChildObject("details")]
        public ProfitCapitalDetailResult DetailResult { get; set; }

        /// <summary>
        /// ExcelExportName gives this child a separate name for the Excel export: taxableValues
        /// instead of taxableValueResult. TaxesResult below does the same with taxes.
        /// </summary>
        [ExportableChildObject("taxableValueResult", ExcelExportName = "taxableValues")]
        public ProfitCapitalTaxableValueResult TaxableValueResult { get; set; }

        [ExportableChildObject("taxesResult", ExcelExportName = "taxes")]
        public ProfitCapitalTaxesResult TaxesResult { get; set; }

        [ExportableChildObject("taxReformOasiFinancing")]
        public ProfitCapitalTaxReformOasiFinancingResult TaxReformOasiFinancingResult { get; set; }

        /// <summary>
        /// A stored total for this domicile, kept apart from the itemised TaxesResult, which has
        /// its own TotalTaxes. No code here keeps the two in step.
        /// </summary>
        [ExportableValue("taxesTotal")]
        public decimal TaxesTotal { get; set; }

        /// <summary>
        /// The property name and export name differ: PeriodLength is exported as taxPeriod, so a
        /// search for either name has to account for the other.
        /// </summary>
        [ExportableValue("taxPeriod")]
        public int PeriodLength { get; set; }

        /// <summary>
        /// These flags are exported next to the amounts. Nothing in this class ties them to the
        /// special-rate figures, which hold whatever was assigned (zero for an unset decimal).
        /// </summary>
        [ExportableValue("isProfitRealEstateActive")]
        public bool IsProfitRealEstateActive { get; set; }

        [ExportableValue("isProfitAtSpecialRateCantonActive")]
        public bool IsProfitAtSpecialRateCantonActive { get; set; }
    }

    /// <summary>
    /// Detail figures per domicile, split across federation, canton and capital. They cover tax
    /// provisions, amounts before taxes, losses carried forward and fiscal corrections. Every
    /// property is a decimal, so an unset figure reads as zero.
    /// </summary>
    [Serializable]
    public class ProfitCapitalDetailResult
    {
        [ExportableValue("taxProvisionsCanton")]
        public decimal TaxProvisionsCanton { get; set; }
       
        /// <summary>
        /// The special-rate provision has no matching before-taxes, loss or correction total in
        /// this class.
        /// </summary>
        [ExportableValue("taxProvisionsSpecialRate")]
        public decimal TaxProvisionsSpecialRate { get; set; }
       
        [ExportableValue("taxProvisionsFederation")]
        public decimal TaxProvisionsFederation { get; set; }
       
        [ExportableValue("beforeTaxesFederalTotal")]
        public decimal BeforeTaxesFederalTotal { get; set; }
       
        [ExportableValue("beforeTaxesCantonTotal")]
        public decimal BeforeTaxesCantonTotal { get; set; }
       
        [ExportableValue("beforeTaxesCapitalTotal")]
        public decimal BeforeTaxesCapitalTotal { get; set; }

        [ExportableValue("lossCarriedForwardCantonTotal")]
        public decimal LossCarriedForwardCantonTotal { get; set; }
        
        [ExportableValue("lossCarriedForwardFederationTotal")]
        public decimal LossCarriedForwardFederationTotal { get; set; }
        
        [ExportableValue("fiscalCorrectionsFederationTotal")]
        public decimal FiscalCorrectionsFederationTotal { get; set; }
       
        [ExportableValue("fiscalCorrectionsCantonTotal")]
        public decimal FiscalCorrectionsCantonTotal { get; set; }
       
        [ExportableValue("fiscalCorrectionsCapitalTotal")]
        public decimal FiscalCorrectionsCapitalTotal { get; set; }
    }

    /// <summary>
    /// Taxable values per domicile: participation rates, ratedef figures, and taxable profit or
    /// capital for canton, federation or capital. It also holds the totals of each group and
    /// DividendNextYear.
    /// </summary>
    [Serializable]
    public class ProfitCapitalTaxableValueResult
    {
        [ExportableValue("participationRateCanton")]
        public decimal ParticipationRateCanton { get; set; }
        
        [ExportableValue("participationRateCapital")]
        public decimal ParticipationRateCapital { get; set; }
        
        [ExportableValue("participationRateFederation")]
        public decimal ParticipationRateFederation { get; set; }
        
        [ExportableValue("ratedefCapital")]
        public decimal RatedefCapital { get; set; }
        
        [ExportableValue("ratedefProfitCanton")]
        public decimal RatedefProfitCanton { get; set; }
        
        /// <summary>
        /// Canton profit is held in up to three forms here: the plain canton figure, a Regular
        /// variant and, for taxable profit, a special-rate variant. Each is an independent
        /// property.
        /// </summary>
        [ExportableValue("ratedefProfitCantonRegular")]
        public decimal RatedefProfitCantonRegular { get; set; }
        
        [ExportableValue("ratedefProfitFederation")]
        public decimal RatedefProfitFederation { get; set; }
        
        [ExportableValue("taxableProfitCanton")]
        public decimal TaxableProfitCanton { get; set; }
        
        [ExportableValue("taxableProfitCantonRegular")]
        public decimal TaxableProfitCantonRegular { get; set; }
        
        [ExportableValue("taxableProfitSpecialRateCanton")]
        public decimal TaxableProfitSpecialRateCanton { get; set; }
        
        [ExportableValue("taxableProfitFederation")]
        public decimal TaxableProfitFederation { get; set; }
        
        [ExportableValue("taxableCapital")]
        public decimal TaxableCapital { get; set; }
        
        /// <summary>
        /// These totals are separate settable values rather than sums computed from the fields
        /// above, so they hold only what the producing code assigns.
        /// </summary>
        [ExportableValue("taxableProfitFederalTotal")]
        public decimal TaxableProfitFederalTotal { get; set; }
        
        [ExportableValue("taxableProfitCantonTotal")]
        public decimal TaxableProfitCantonTotal { get; set; }
        
        [ExportableValue("taxableCapitalTotal")]
        public decimal TaxableCapitalTotal { get; set; }
        
        [ExportableValue("dividendNextYear")]
        public decimal DividendNextYear { get; set; }
    }

    /// <summary>
    /// Tax amounts and rates per domicile. Profit taxes come at federal, canton, unitary,
    /// municipality and parish level, mostly as tax, special-rate tax, rate and effective rate.
    /// Capital taxes come at canton, municipality, parish and unitary level, with gross tax,
    /// imputation amount and coefficient. The last block holds coefficient texts, minimal tax
    /// figures, the imputation flag, participation-deduction data and TotalTaxes.
    /// </summary>
    [Serializable]
    public class ProfitCapitalTaxesResult
    {
        [ExportableValue("profitFederalTax")]
        public decimal ProfitFederalTax { get; set; }
        
        [ExportableValue("profitFederalTaxSpecialRate")]
        public decimal ProfitFederalTaxSpecialRate { get; set; }
        
        /// <summary>
        /// Participation deductions are stored as an amount plus a rate for federation and canton.
        /// For capital, the rate comes with the HasParticipationDeductionCapital flag and the
        /// separate CapitalUnitaryParticipationDeduction amount.
        /// </summary>
        [ExportableValue("participationDeductionFederation")]
        public decimal ParticipationDeductionFederation { get; set; }
        
        [ExportableValue("participationDeductionFederationRate")]
        public decimal ParticipationDeductionFederationRate { get; set; }
        
        /// <summary>
        /// Gross and net figures sit side by side, for example ProfitFederalGrossTax and
        /// ProfitFederalTax. This class does not derive either one from the other or from the
        /// participation deduction.
        /// </summary>
        [ExportableValue("profitFederalGrossTax")]
        public decimal ProfitFederalGrossTax { get; set; }
        
        [ExportableValue("profitFederalRate")]
        public decimal ProfitFederalRate { get; set; }
        
        [ExportableValue("profitFederalEffectiveRate")]
        public decimal ProfitFederalEffectiveRate { get; set; }
        
        [ExportableValue("profitCantonTax")]
        public decimal ProfitCantonTax { get; set; }
        
        [ExportableValue("profitCantonTaxSpecialRate")]
        public decimal ProfitCantonTaxSpecialRate { get; set; }
        
        [ExportableValue("profitUnitaryTax")]
        public decimal ProfitUnitaryTax { get; set; }
        
        [ExportableValue("profitUnitaryTaxRate")]
        public decimal ProfitUnitaryTaxRate { get; set; }
        
        [ExportableValue("participationDeductionCanton")]
        public decimal ParticipationDeductionCanton { get; set; }
        
        [ExportableValue("participationDeductionCantonRate")]
        public decimal ParticipationDeductionCantonRate { get; set; }
        
        [ExportableValue("profitUnitaryGrossTax")]
        public decimal ProfitUnitaryGrossTax { get; set; }
        
        [ExportableValue("profitCantonRate")]
        public decimal ProfitCantonRate { get; set; }
        
        [ExportableValue("profitCantonEffectiveRate")]
        public decimal ProfitCantonEffectiveRate { get; set; }
        
        [ExportableValue("profitCantonMunicipalityParishRate")]
        public decimal ProfitCantonMunicipalityParishRate { get; set; }
        
        [ExportableValue("profitCantonMunicipalityParishEffectiveRate")]
        public decimal ProfitCantonMunicipalityParishEffectiveRate { get; set; }
        
        /// <summary>
        /// Profit coefficients are kept as text, while the capital coefficients further down are
        /// decimals. The two therefore cannot be compared or summed without conversion, and unset
        /// text stays null rather than empty.
        /// </summary>
        [ExportableValue("profitCantonCoefficientText")]
        public string ProfitCantonCoefficientText { get; set; }
        
        [ExportableValue("profitMunicipalityTax")]
        public decimal ProfitMunicipalityTax { get; set; }
        
        [ExportableValue("profitMunicipalityTaxSpecialRate")]
        public decimal ProfitMunicipalityTaxSpecialRate { get; set; }
        
        [ExportableValue("profitMunicipalityCoefficientText")]
        public string ProfitMunicipalityCoefficientText { get; set; }
        
        [ExportableValue("profitMunicipalityRate")]
        public decimal ProfitMunicipalityRate { get; set; }
        
        [ExportableValue("profitMunicipalityEffectiveRate")]
        public decimal ProfitMunicipalityEffectiveRate { get; set; }
        
        [ExportableValue("profitParishTax")]
        public decimal ProfitParishTax { get; set; }
        
        [ExportableValue("profitParishTaxSpecialRate")]
        public decimal ProfitParishTaxSpecialRate { get; set; }
        
        [ExportableValue("profitParishCoefficientText")]
        public string ProfitParishCoefficientText { get; set; }
        
        [ExportableValue("profitParishRate")]
        public decimal ProfitParishRate { get; set; }
        
        [ExportableValue("profitParishEffectiveRate")]
        public decimal ProfitParishEffectiveRate { get; set; }
        
        [ExportableValue("profitTotalTaxes")]
        public decimal ProfitTotalTaxes { get; set; }
        
        [ExportableValue("profitMarginalTaxRate")]
        public decimal ProfitMarginalTaxRate { get; set; }
        
        [ExportableValue("profitTaxDifference")]
        public decimal ProfitTaxDifference { get; set; }
        
        [ExportableValue("capitalCantonTax")]
        public decimal CapitalCantonTax { get; set; }
        
        [ExportableValue("capitalCantonGrossTax")]
        public decimal CapitalCantonGrossTax { get; set; }
        
        /// <summary>
        /// Imputation amounts exist for canton, municipality and parish capital tax. The
        /// ImputationCapitalTax flag further down is an independent property, and setting one does
        /// not change the others.
        /// </summary>
        [ExportableValue("capitalCantonImputationAmount")]
        public decimal CapitalCantonImputationAmount { get; set; }
        
        [ExportableValue("capitalCantonRate")]
        public decimal CapitalCantonRate { get; set; }
        
        [ExportableValue("capitalCantonEffectiveRate")]
        public decimal CapitalCantonEffectiveRate { get; set; }
        
        [ExportableValue("capitalCantonMunicipalityParishRate")]
        public decimal CapitalCantonMunicipalityParishRate { get; set; }
        
        [ExportableValue("capitalCantonMunicipalityParishEffectiveRate")]
        public decimal CapitalCantonMunicipalityParishEffectiveRate { get; set; }
        
        [ExportableValue("capitalCantonCoefficient")]
        public decimal CapitalCantonCoefficient { get; set; }
        
        [ExportableValue("capitalMunicipalityTax")]
        public decimal CapitalMunicipalityTax { get; set; }
        
        [ExportableValue("capitalMunicipalityCoefficient")]
        public decimal CapitalMunicipalityCoefficient { get; set; }
        
        [ExportableValue("capitalMunicipalityRate")]
        public decimal CapitalMunicipalityRate { get; set; }
        
        [ExportableValue("capitalMunicipalityEffectiveRate")]
        public decimal CapitalMunicipalityEffectiveRate { get; set; }
        
        [ExportableValue("capitalMunicipalityGrossTax")]
        public decimal CapitalMunicipalityGrossTax { get; set; }
        
        [ExportableValue("capitalMunicipalityImputationAmount")]
        public decimal CapitalMunicipalityImputationAmount { get; set; }
        
        [ExportableValue("capitalParishTax")]
        public decimal CapitalParishTax { get; set; }
        
        [ExportableValue("capitalParishCoefficient")]
        public decimal CapitalParishCoefficient { get; set; }
        
        [ExportableValue("capitalParishRate")]
        public decimal CapitalParishRate { get; set; }
        
        [ExportableValue("capitalParishEffectiveRate")]
        public decimal CapitalParishEffectiveRate { get; set; }
        
        [ExportableValue("capitalParishGrossTax")]
        public decimal CapitalParishGrossTax { get; set; }
        
        [ExportableValue("capitalParishImputationAmount")]
        public decimal CapitalParishImputationAmount { get; set; }
        
        [ExportableValue("capitalTotalTaxes")]
        public decimal CapitalTotalTaxes { get; set; }
        
        [ExportableValue("capitalMarginalTaxRate")]
        public decimal CapitalMarginalTaxRate { get; set; }
        
        [ExportableValue("capitalTaxDifference")]
        public decimal CapitalTaxDifference { get;  set; }
        
        /// <summary>
        /// A further set of coefficient texts, separate from ProfitCantonCoefficientText and the
        /// other profit-specific ones. Each is null until set.
        /// </summary>
        [ExportableValue("cantonCoefficient")]
        public string CantonCoefficient { get; set; }

        [ExportableValue("municipalityCoefficient")]
        public string MunicipalityCoefficient { get; set; }
        
        [ExportableValue("parishCoefficient")]
        public string ParishCoefficient { get; set; }
        
        /// <summary>
        /// MinimalTaxNet is stored separately from its real estate and gross income parts; nothing
        /// here computes it from them.
        /// </summary>
        [ExportableValue("minimalTaxRealEstate")]
        public decimal MinimalTaxRealEstate { get; set; }
        
        [ExportableValue("minimalTaxGrossIncome")]
        public decimal MinimalTaxGrossIncome { get; set; }
        
        [ExportableValue("minimalTaxNet")]
        public decimal MinimalTaxNet { get; set; }

        [ExportableValue("imputationCapitalTax")]
        public bool ImputationCapitalTax { get; set; }
        
        /// <summary>
        /// Overall tax total for the domicile, stored separately from ProfitTotalTaxes and
        /// CapitalTotalTaxes.
        /// </summary>
        [ExportableValue("totalTaxes")]
        public decimal TotalTaxes { get; set; }
        
        [ExportableValue("hasParticipationDeductionCapital")]
        public bool HasParticipationDeductionCapital { get; set; }

        [ExportableValue("participationDeductionCapitalRate")]
        public decimal ParticipationDeductionCapitalRate { get; set; }

        [ExportableValue("profitCantonMunicipalityTotalTax")]
        public decimal ProfitCantonMunicipalityTotalTax { get; set; }

        [ExportableValue("capitalUnitaryTax")]
        public decimal CapitalUnitaryTax { get; set; }

        [ExportableValue("capitalUnitaryTaxRate")]
        public decimal CapitalUnitaryTaxRate { get; set; }

        [ExportableValue("capitalUnitaryParticipationDeduction")]
        public decimal CapitalUnitaryParticipationDeduction { get; set; }
    }

    /// <summary>
    /// Patent box figures: a special tax base and rate, a taxation amount, a research and
    /// development deduction and a limitation deduction rate. Unlike the other classes in this
    /// file, it carries no Serializable attribute and no export attribute, and no other class here
    /// references it.
    /// </summary>
    public class Patentbox
    {
        public decimal BoxEntrySpecialTaxRate { get; set; }
        public decimal BoxEntrySpecialTaxBase { get; set; }
        public decimal PatentBoxTaxation { get; set; }
        public decimal ResearchDevelopmentDeduction { get; set; }
        public decimal LimitationDeductionRate { get; set; }
    }
}
