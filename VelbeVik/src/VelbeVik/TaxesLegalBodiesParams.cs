using System;
using System.Runtime.Serialization;
using VelbeVik.Interface;

namespace VelbeVik
{
    /// <summary>
    /// Parameters for taxes calculation
    /// </summary>
    [Serializable]
    [KnownType(typeof(TaxesLegalBodiesBeforeTaxesParams))]
    [KnownType(typeof(TaxesLegalBodiesAfterTaxesParams))]
    public abstract class TaxesLegalBodiesParams
    {
        /// <summary>
        /// Creates empty instance of class
        /// </summary>
        public TaxesLegalBodiesParams()
        {
        }

        /// <summary>
        /// Creates an instance of TaxesLegalBodiesParams with given parameters
        /// </summary>
        /// <param name="year">year of taxation</param>
        /// <param name="shortnameCanton">shortname of canton</param>
        /// <param name="nameMunicipality">name of municipality</param>
        /// <param name="legalForm">legal form</param>
        /// <param name="proportionalCapital">proportional capital</param>
        /// <param name="dividendNextYear">distributed profits from previous taxation period</param>
        /// <param name="diffAmount">ZH: statusCorporateTax</param>
        /// <param name="withTentatives">allow unofficial canton factors</param>
        /// <param name="ratedefProfitsFederation">reduced federative profits</param>
        /// <param name="ratedefProfitsCanton">reduced cantonal profits</param>
        /// <param name="ratedefProfitsRegular">regular reduced profits canton is verified for special rates INT and SBG</param>
        /// <param name="ratedefCapital">reduced total capital</param>
        /// <param name="realEstateValue">ZH: immobilienertrag</param>
        /// <param name="grossIncomeWholesale">ZH: handelsertrag</param>
        /// <param name="grossIncomeFabrication">ZH: fabrikationsertrag</param>
        /// <param name="grossIncomeMisc">ZH: uebrigerErtrag</param>
        /// <param name="investedCapital">ZH: mitteleinsatz</param>
        /// <param name="idealPurpose">ZH: idealzweck</param>
        protected TaxesLegalBodiesParams(
                                int year, string shortnameCanton, string nameMunicipality,
                                EnmLegalBodyType legalForm,
                                decimal proportionalCapital = 0,
                                decimal dividendNextYear = 0,
                                decimal diffAmount = 0,
                                bool withTentatives = false,
                                decimal? ratedefProfitsFederation = null,
                                decimal? ratedefProfitsCanton = null,
                                decimal? ratedefProfitsRegular = null,
                                decimal? ratedefCapital = null,
                                int period = -1,
                                decimal realEstateValue = 0,
                                decimal grossIncomeWholesale = 0,
                                decimal grossIncomeFabrication = 0,
                                decimal grossIncomeMisc = 0,
                                decimal investedCapital = 0,
                                bool idealPurpose = false)
        {
            // LegalFormLegacy keeps the form exactly as the caller passed it, before the remapping
            // below, so the original choice can still be read after LegalForm has been changed.
            Year = year;

            ShortnameCanton = shortnameCanton;
            NameMunicipality = nameMunicipality;
            LegalFormLegacy = legalForm;

            // From tax year 2020 on, Domiciliary, Holding and Management companies are stored as
            // CorporateEntity. For example, HoldingCompany with year 2019 stays HoldingCompany,
            // but with year 2020 it becomes CorporateEntity, while LegalFormLegacy keeps
            // HoldingCompany in both cases.
            if (year >= 2020)
            {
                if (legalForm == EnmLegalBodyType.DomiciliaryCompany
                    || legalForm == EnmLegalBodyType.HoldingCompany
                    || legalForm == EnmLegalBodyType.ManagementCompany)
                {
                    legalForm = EnmLegalBodyType.CorporateEntity;
                }
            }

            // The possibly remapped form has to be assigned after the check above; assigning it
            // earlier would store the unmapped value.
            LegalForm = legalForm;
            DiffAmount = diffAmount;
            ProportionalCapital = proportionalCapital;
            DividendNextYear = dividendNextYear;
            WithTentatives = withTentatives;

            // A null rate-defining value means "not given". The constructor passes it on as null
            // and does not fall back to the taxable amount.
            RatedefProfitFederation = ratedefProfitsFederation;
            RatedefProfitCanton = ratedefProfitsCanton;
            RatedefProfitRegular = ratedefProfitsRegular;
            RatedefCapital = ratedefCapital;
            // The default period of -1 is passed on unchanged; this constructor does not turn it
            // into a day count.
            Period = period;

            // The ZH-specific inputs default to 0 and false, so for other cantons they can simply
            // be left out.
            RealEstateValue = realEstateValue;
            GrossIncomeWholesale = grossIncomeWholesale;
            GrossIncomeFabrication = grossIncomeFabrication;
            GrossIncomeMisc = grossIncomeMisc;
            InvestedCapital = investedCapital;
            IdealPurpose = idealPurpose;
        }

        /// <summary>
        /// year of taxation
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// shortname of canton
        /// </summary>
        public string ShortnameCanton { get; set; }

        /// <summary>
        /// name of municipality
        /// </summary>
        public string NameMunicipality { get; set; }

        /// <summary>
        /// legal form
        /// </summary>
        public EnmLegalBodyType LegalForm { get; set; }

        /// <summary>
        /// legal form as given, before conversion for years from 2020
        /// </summary>
        public EnmLegalBodyType LegalFormLegacy { get; set; }

        /// <summary>
        /// ZH: statusCorporateTax
        /// </summary>
        public decimal DiffAmount { get; set; }

        /// <summary>
        /// proportional capital
        /// </summary>
        public decimal ProportionalCapital { get; set; }

        /// <summary>
        /// distributed profits from previous taxation period
        /// </summary>
        public decimal DividendNextYear { get; set; }

        /// <summary>
        /// allow unofficial canton factors
        /// </summary>
        public bool WithTentatives { get; set; }

        /// <summary>
        /// reduced federative profits
        /// </summary>
        public decimal? RatedefProfitFederation { get; set; }

        /// <summary>
        /// reduced cantonal profits
        /// </summary>
        public decimal? RatedefProfitCanton { get; set; }

        /// <summary>
        /// regular reduced profits
        /// </summary>
        public decimal? RatedefProfitRegular { get; set; }

        /// <summary>
        /// reduced total capital
        /// </summary>
        public decimal? RatedefCapital { get; set; }

        /// <summary>
        /// Number of days tax period
        /// </summary>
        public int Period { get; set; }

        /// <summary>
        /// ZH: immobilienertrag
        /// </summary>
        public decimal RealEstateValue { get; set; }

        /// <summary>
        /// ZH: handelsertrag
        /// </summary>
        public decimal GrossIncomeWholesale { get; set; }

        /// <summary>
        /// ZH: fabrikationsertrag
        /// </summary>
        public decimal GrossIncomeFabrication { get; set; }

        /// <summary>
        /// ZH: uebrigerErtrag
        /// </summary>
        public decimal GrossIncomeMisc { get; set; }

        /// <summary>
        /// ZH: mitteleinsatz
        /// </summary>
        public decimal InvestedCapital { get; set; }

        /// <summary>
        /// ZH: idealzweck
        /// </summary>
        public bool IdealPurpose { get; set; }
    }
}
