using System;
using VelbeVik.Models;

namespace VelbeVik
{
    /// <summary>
    /// Parameters for taxes calculation income
    /// </summary>
    [Serializable]
    public class TaxesIncomeParams
    {
        /// <summary>
        /// Creates an instance of class
        /// </summary>
        public TaxesIncomeParams()
        {
        }

        /// <summary>
        /// Creates an instance of this class using given parameters
        /// </summary>
        /// <param name="year">year of taxation</param>
        /// <param name="shortnameCanton">shortname of canton</param>
        /// <param name="nameMunicipality">name of municipality</param>
        /// <param name="numPersons1">Number of persons</param>
        /// <param name="tariff">tax rate table for numPersons1 persons</param>
        /// <param name="tariffFederation">tax rate table for federative tax, can be null, if don't need</param>
        /// <param name="taxableIncomeFederation">TaxableIncomeFederal for federative tax rates</param>
        /// <param name="taxableIncomeCanton">TaxableIncomeCanton for cantonal and municipal tax rates</param>
        /// <param name="denomination">Denomination of taxpayer</param>
        /// <param name="denominationSpouse">Denomination of spouse</param>
        /// <param name="nameParish">name of parish</param>
        /// <param name="nameParishSpouse">name of parish of spouse</param>
        /// <param name="numChildren">number of children with full tax reduction</param>
        /// <param name="numChildrenHalf">number of children with half tax reduction</param>
        /// <param name="diffAmount">Difference Amount</param>
        /// <param name="additionalParams">Additional params or null</param>
        /// <param name="withTentatives">true is tentative tax factors are allowed</param>
        /// <param name="ratedefIncomeFederation">reduced value for Taxable income federative tax, value is ignored if less than 0</param>
        /// <param name="ratedefIncomeCanton">reduced value for Taxable income cantonal tax, value is ignored if less than 0</param>
        /// <param name="qualDividendFederation">Qualifying dividends income federative tax</param>
        /// <param name="qualDividendCanton">Qualifying dividends income cantonal tax</param>
        /// <param name="allowDateOutOfRange">Used for certain Cantons, allow Date "30.6" if other date is set</param>
        /// <param name="numDays">optional, for translated/partioned taxation</param>
        /// <param name="ignoreFixTaxCanton">ignores fix tax from database "Steuerprozente", necessary for calculation for forestry owners</param>
        /// <param name="ignoreFixTaxMunicipality">ignores fix tax from database "Steuerprozente", necessary for calculation for forestry owners</param>
        /// <param name="ignoreFixTaxParishLeading">ignores fix tax from database "Steuerprozente", necessary for calculation for forestry owners</param>
        /// <param name="ignoreFixTaxParisSecond">ignores fix tax from database "Steuerprozente", necessary for calculation for forestry owners</param>
        /// <param name="taxPayee">Beneficiary, default value: <see cref="EnmTaxPayee.All"/>, for example <see cref="EnmTaxPayee.Spouse1"/> is used for taxation of forestry owners, there is only 1 spouse to output form</param>
        public TaxesIncomeParams(int year, string shortnameCanton, string nameMunicipality,
                                int numPersons1, EnmTariffIncomeAssets tariff,
                                EnmTariffIncomeAssets tariffFederation,
                                decimal taxableIncomeFederation, decimal taxableIncomeCanton,
                                int numChildrenHalf,
                                EnmDenomination denomination = EnmDenomination.None,
                                EnmDenomination denominationSpouse = EnmDenomination.None,
                                string nameParish = null, string nameParishSpouse = null,
                                int numChildren = 0,
                                decimal diffAmount = 0,
                                TaxesIncomeAdditionalParams additionalParams = null,
                                bool withTentatives = false,
                                decimal ratedefIncomeFederation = -1,
                                decimal ratedefIncomeCanton = -1,
                                decimal qualDividendFederation = 0,
                                decimal qualDividendCanton = 0,
                                bool allowDateOutOfRange = true,
                                int? numDays = default,
                                bool ignoreFixTaxCanton = false,
                                bool ignoreFixTaxMunicipality = false,
                                bool ignoreFixTaxParishLeading = false,
                                bool ignoreFixTaxParisSecond = false,
                                EnmTaxPayee taxPayee = EnmTaxPayee.All)
        {
            // Every argument is copied one to one with no validation or conversion, so defaults
            // such as -1 for the rate-defining incomes reach the properties unchanged.
            Year = year;

            // A null NumDays means no translated or partitioned period was given; it is passed on
            // as is and not replaced by a day count here.
            NumDays = numDays;

            ShortnameCanton = shortnameCanton;
            NameMunicipality = nameMunicipality;
            // The parameter numPersons1 is stored as NumPersons; Tariff is the table that matches
            // this number of persons.
            NumPersons = numPersons1;
            Tariff = tariff;
            TariffFederation = tariffFederation;
            TaxableIncomeFederation = taxableIncomeFederation;
            TaxableIncomeCanton = taxableIncomeCanton;

            Denomination = denomination;
            DenominationSpouse = denominationSpouse;
            // Parish names default to null when omitted, together with the Konfessionslos
            // denomination defaults, so no parish is named unless the caller gives one.
            NameParish = nameParish;
            NameParishSpouse = nameParishSpouse;
            NumChildren = numChildren;
            // numChildrenHalf is a required positional argument, while numChildren is optional
            // with 0 as default; swapping them in a call still compiles because both are int.
            NumChildrenHalf = numChildrenHalf;
            DiffAmount = diffAmount;
            // AdditionalParams may be null. It is kept as a reference and not copied, so later
            // changes to that object show up here too.
            AdditionalParams = additionalParams;
            WithTentatives = withTentatives;

            // The default of -1 marks these as unused, because any value below 0 is ignored. A
            // real reduced income of 0 is still passed on as 0.
            RatedefIncomeFederation = ratedefIncomeFederation;
            RatedefIncomeCanton = ratedefIncomeCanton;
            QualDividendFederation = qualDividendFederation;
            QualDividendCanton = qualDividendCanton;

            // AllowDateOutOfRange defaults to true, unlike the other flags in this constructor,
            // which default to false.
            AllowDateOutOfRange = allowDateOutOfRange;

            // The four IgnoreFixTax flags are independent, so canton, municipality and each parish
            // can skip the fixed tax separately.
            IgnoreFixTaxCanton = ignoreFixTaxCanton;
            IgnoreFixTaxMunicipality = ignoreFixTaxMunicipality;
            IgnoreFixTaxParishLeading = ignoreFixTaxParishLeading;
            IgnoreFixTaxParisSecond = ignoreFixTaxParisSecond;

            // TaxPayee defaults to All; a single spouse such as Spouse1 has to be chosen on
            // purpose.
            TaxPayee = taxPayee;
        }

        /// <summary>
        /// Year of taxation
        /// </summary>
        public int Year { get; set; }

        /// <summary>
        /// for translated/partioned taxation
        /// </summary>
        public int? NumDays { get; set; } = null;

        /// <summary>
        /// shortname of canton
        /// </summary>
        public string ShortnameCanton { get; set; }

        /// <summary>
        /// name of municipality
        /// </summary>
        public string NameMunicipality { get; set; }
        
        /// <summary>
        /// Number of persons
        /// </summary>
        public int NumPersons { get; set; }

        /// <summary>
        /// tax rate table for numPersons1 persons
        /// </summary>
        public EnmTariffIncomeAssets Tariff { get; set; }

        /// <summary>
        /// tax rate table for federative tax, can be null, if don't need
        /// </summary>
        public EnmTariffIncomeAssets TariffFederation { get; set; }

        /// <summary>
        /// TaxableIncomeFederal for federative tax rates
        /// </summary>
        public decimal TaxableIncomeFederation { get; set; }

        /// <summary>
        /// TaxableIncomeCanton for cantonal and municipal tax rates
        /// </summary>
        public decimal TaxableIncomeCanton { get; set; }

        /// <summary>
        /// Denomination of taxpayer
        /// </summary>
        public EnmDenomination Denomination { get; set; }

        /// <summary>
        /// Denomination of spouse
        /// </summary>
        public EnmDenomination DenominationSpouse { get; set; }

        /// <summary>
        /// name of parish of taxpayer
        /// </summary>
        public string NameParish { get; set; }

        /// <summary>
        /// name of parish of spouse
        /// </summary>
        public string NameParishSpouse { get; set; }

        /// <summary>
        /// number of children with full tax reduction
        /// </summary>
        public int NumChildren { get; set; }

        /// <summary>
        /// number of children with half tax reduction
        /// </summary>
        public int NumChildrenHalf { get; set; }

        /// <summary>
        /// Difference Amount
        /// </summary>
        public decimal DiffAmount { get; set; }

        /// <summary>
        /// Additional parameters for tax calculation income, can be null
        /// </summary>
        public TaxesIncomeAdditionalParams AdditionalParams { get; set; }

        /// <summary>
        /// true is tentative tax factors are allowed
        /// </summary>
        public bool WithTentatives { get; set; }

        /// <summary>
        /// reduced value for Taxable income federative tax, value is ignored if less than 0
        /// </summary>
        public decimal RatedefIncomeFederation { get; set; }

        /// <summary>
        /// reduced value for Taxable income cantonal tax, value is ignored if less than 0
        /// </summary>
        public decimal RatedefIncomeCanton { get; set; }

        /// <summary>
        /// Qualifying dividends income federative tax
        /// </summary>
        public decimal QualDividendFederation { get; set; }

        /// <summary>
        /// Qualifying dividends income cantonal tax
        /// </summary>
        public decimal QualDividendCanton { get; set; }

        /// <summary>
        /// Used for certain Cantons, allow Date "30.6" if other date is set
        /// </summary>
        public bool AllowDateOutOfRange { get; set; }

        /// <summary>
        /// ignores fix tax from database, necessary for calculation for forestry owners
        /// </summary>
        public bool IgnoreFixTaxCanton { get; set; }

        /// <summary>
        /// ignores fix tax from database, necessary for calculation for forestry owners
        /// </summary>
        public bool IgnoreFixTaxMunicipality { get; set; }

        /// <summary>
        /// ignores fix tax from database, necessary for calculation for forestry owners
        /// </summary>
        public bool IgnoreFixTaxParishLeading { get; set; }

        /// <summary>
        /// ignores fix tax from database, necessary for calculation for forestry owners
        /// </summary>
        public bool IgnoreFixTaxParisSecond { get; set; }

        /// <summary>
        /// Beneficiary, for example <see cref="EnmTaxPayee.Spouse1"/> is used for taxation of forestry owners, there is only 1 spouse to output form
        /// </summary>
        public EnmTaxPayee TaxPayee { get; set; }
    }
}
