using System;

namespace VelbeVik
{
    /// <summary>
    ///     All params for calculation of taxes providence capital.
    /// </summary>
    [Serializable]
    public class TaxesProvidenceCapitalParams
    {
        /// <summary>
        /// The parameterless constructor leaves both rate-defining values at 0, not -1, so no
        /// calculated default is requested for them.
        /// </summary>
        public TaxesProvidenceCapitalParams() { }

        /// <summary>
        /// This is the private core constructor that both public overloads chain to. It does not
        /// take the canton, municipality, parishes, DiffAmount or TaxPayee; each overload assigns
        /// those itself afterwards.
        /// </summary>
        private TaxesProvidenceCapitalParams(int year, int numPersons,
            EnmTariffIncomeAssets tariff, EnmTariffIncomeAssets tariffFederation,
            decimal capitalFederation, decimal capitalCanton,
            Models.EnmDenomination denomination, Models.EnmDenomination denominationSpouse,
            int numChildren, decimal otherCapital, decimal otherCapitalSpouse,
            int age, int ageSpouse, EnmGender gender, EnmGender genderSpouse, bool withTentatives,
            decimal ratedefFederation, decimal ratedefCanton, bool allowDateOutOfRange)
        {
            Year = year;
            NumPersons = numPersons;
            Tariff = tariff;
            TariffFederation = tariffFederation;
            CapitalFederation = capitalFederation;
            CapitalCanton = capitalCanton;
            Denomination = denomination;
            DenominationSpouse = denominationSpouse;
            NumChildren = numChildren;
            OtherCapital = otherCapital;
            OtherCapitalSpouse = otherCapitalSpouse;
            Age = age;
            AgeSpouse = ageSpouse;
            Gender = gender;
            GenderSpouse = genderSpouse;
            WithTentatives = withTentatives;
            // A negative rate-defining value asks for the calculated default, per the public
            // constructors' docs. Both overloads default these to -1.
            RatedefFederation = ratedefFederation;
            RatedefCanton = ratedefCanton;
            AllowDateOutOfRange = allowDateOutOfRange;
        }

        /// <summary>
        ///     Params for calculation of taxes providence capital.
        /// </summary>
        /// <param name="year">Tax year</param>
        /// <param name="shortnameCanton">Shortname Canton</param>
        /// <param name="nameMunicipality">Name Municipality</param>
        /// <param name="numPersons">Number of persons</param>
        /// <param name="tariff">Tariff Income or Assets</param>
        /// <param name="tariffFederation">Tariff Income or Assets</param>
        /// <param name="capitalFederation">Capital federation</param>
        /// <param name="capitalCanton">Capital canton</param>
        /// <param name="denomination">Denomination of person</param>
        /// <param name="denominationSpouse">Denomination of spouse</param>
        /// <param name="nameParish">Name of parish</param>
        /// <param name="nameParishSpouse">Name of parish spouse</param>
        /// <param name="numChildren">Number of children</param>
        /// <param name="otherCapital">Other capital</param>
        /// <param name="otherCapitalSpouse">Other capital spouse</param>
        /// <param name="age">Age</param>
        /// <param name="ageSpouse">Age of spouse</param>
        /// <param name="gender">Gender</param>
        /// <param name="genderSpouse">Gender of spouse</param>
        /// <param name="diffAmount">Taxable capital gains from capital pension</param>
        /// <param name="withTentatives">With income tax as tentative taxpayment for pension and gains from pension</param>
        /// <param name="ratedefIncomeFederation">Pass negative to use calculated default value (use cached DB)</param>
        /// <param name="ratedefIncomeCanton">Pass negative to use calculated default value (use cached DB)</param>
        /// <param name="allowDateOutOfRange">Pass true to calculate for an invalid date using the last valid value</param>
        public TaxesProvidenceCapitalParams(int year, string shortnameCanton, string nameMunicipality,
            int numPersons, EnmTariffIncomeAssets tariff, EnmTariffIncomeAssets tariffFederation,
            decimal capitalFederation, decimal capitalCanton,
            Models.EnmDenomination denomination = Models.EnmDenomination.None,
            Models.EnmDenomination denominationSpouse = Models.EnmDenomination.None,
            string nameParish = null, string nameParishSpouse = null, int numChildren = 0, decimal otherCapital = 0,
            decimal otherCapitalSpouse = 0, int age = 65, int ageSpouse = 64,
            EnmGender gender = EnmGender.Male, EnmGender genderSpouse = EnmGender.Female,
            decimal diffAmount = 0, bool withTentatives = false,
            decimal ratedefIncomeFederation = -1, decimal ratedefIncomeCanton = -1,
            bool allowDateOutOfRange = true, EnmTaxPayee taxPayee = EnmTaxPayee.All)
            : this(year, numPersons, tariff, tariffFederation, capitalFederation, capitalCanton,
                denomination, denominationSpouse, numChildren, otherCapital, otherCapitalSpouse,
                age, ageSpouse, gender, genderSpouse, withTentatives,
                ratedefIncomeFederation, ratedefIncomeCanton, allowDateOutOfRange)
        {
            // This runs after the chained constructor, so these assignments add the location,
            // DiffAmount and TaxPayee on top of the shared fields.
            ShortnameCanton = shortnameCanton;
            NameMunicipality = nameMunicipality;
            NameParish = nameParish;
            NameParishSpouse = nameParishSpouse;
            DiffAmount = diffAmount;
            TaxPayee = taxPayee;
        }

        /// <summary>
        ///     Params for calculation of taxes providence capital.
        ///     Does not include municipality and parish.
        /// </summary>
        /// <param name="year">Tax year</param>
        /// <param name="shortnameCanton">Shortname Canton</param>
        /// <param name="numPersons">Number of persons</param>
        /// <param name="tariff">Tariff Income or Assets</param>
        /// <param name="tariffFederation">Tariff Income or Assets</param>
        /// <param name="capitalFederation">Capital federation</param>
        /// <param name="capitalCanton">Capital canton</param>
        /// <param name="diffAmount">Taxable capital gains from capital pension</param>
        /// <param name="withTentatives">With income tax as tentative taxpayment for pension and gains from pension</param>
        /// <param name="ratedefIncomeFederation">Pass negative to use calculated default value (use cached DB)</param>
        /// <param name="ratedefIncomeCanton">Pass negative to use calculated default value (use cached DB)</param>
        /// <param name="allowDateOutOfRange">Pass true to calculate for an invalid date using the last valid value</param>
        public TaxesProvidenceCapitalParams(int year, string shortnameCanton, int numPersons,
            EnmTariffIncomeAssets tariff, EnmTariffIncomeAssets tariffFederation,
            decimal capitalFederation, decimal capitalCanton,
            decimal diffAmount = 0, bool withTentatives = false,
            decimal ratedefIncomeFederation = -1, decimal ratedefIncomeCanton = -1,
            bool allowDateOutOfRange = true)
            : this(year, numPersons, tariff, tariffFederation, capitalFederation, capitalCanton,
                Models.EnmDenomination.None, Models.EnmDenomination.None, 0, 0, 0,
                65, 64, EnmGender.Male, EnmGender.Female, withTentatives,
                ratedefIncomeFederation, ratedefIncomeCanton, allowDateOutOfRange)
        {
            // This overload never sets NameMunicipality, NameParish or NameParishSpouse, so they
            // stay null. TaxPayee stays at the enum's default value, not the All used by the other
            // public constructor. The denominations, ages, genders, children and other capital are
            // fixed at Swiss, 65/64, Male/Female and 0.
            ShortnameCanton = shortnameCanton;
            DiffAmount = diffAmount;
        }

        // Taxpayer - all public calculations
        public int Year { get; set; }
        public string ShortnameCanton { get; set; }
        public string NameMunicipality { get; set; }
        public int NumPersons { get; set; }
        public EnmTariffIncomeAssets Tariff { get; set; }
        public EnmTariffIncomeAssets TariffFederation { get; set; }
        public decimal CapitalFederation { get; set; }
        public decimal CapitalCanton { get; set; }
        public Models.EnmDenomination Denomination { get; set; }
        public Models.EnmDenomination DenominationSpouse { get; set; }
        public string NameParish { get; set; }
        public string NameParishSpouse { get; set; }
        public int NumChildren { get; set; }

        // Calculations parameters refining
        public decimal DiffAmount { get; set; }
        /// <summary>
        /// Both public constructors default to age 65 for the person and 64 for the spouse, with
        /// Male and Female genders.
        /// </summary>
        public int Age { get; set; }
        public int AgeSpouse { get; set; }
        public EnmGender Gender { get; set; }
        public EnmGender GenderSpouse { get; set; }
        public decimal OtherCapital { get; set; }
        public decimal OtherCapitalSpouse { get; set; }
        public bool WithTentatives { get; set; }
        /// <summary>
        /// Values below zero are markers for the calculated default, not rates. Only non-negative
        /// values are taken as given.
        /// </summary>
        public decimal RatedefFederation { get; set; }
        public decimal RatedefCanton { get; set; }
        public bool AllowDateOutOfRange { get; set; }
        public EnmTaxPayee TaxPayee { get; set; }
    }
}
