/*
 * Holds the inputs of one assets tax calculation, including an optional
 * TaxesAssetsAdditionalParams with canton-specific extras. The long constructor copies each
 * argument into the property of the same name without checks or changes, so any range rules are
 * left to whatever consumes the object.
 */
namespace VelbeVik
{
    using System;
    using VelbeVik.Models;

    [Serializable()]
    public class TaxesAssetsParams
    {
        /// <summary>
        /// Leaves every property at its type default, which differs from the other constructor's
        /// defaults: RatedefAssets is 0 rather than -1, AllowDateOutOfRange is false rather than
        /// true, and AdditionalParams and the string properties are null.
        /// </summary>
        public TaxesAssetsParams()
        {
        }

        /// <summary>
        /// Only the first seven arguments are required; every later one takes the default shown
        /// when omitted.
        /// </summary>
        public TaxesAssetsParams(int year, string shortnameCanton, string nameMunicipality, int numPersons,
            EnmTariffIncomeAssets tariff, decimal taxableAssets, int numChildrenHalf,
            TaxesAssetsAdditionalParams additionalParams = null,
            EnmDenomination denomination = EnmDenomination.None,
            EnmDenomination denominationSpouse = EnmDenomination.None, string nameParish = null, string nameParishSpouse = null,
            int numChildren = 0, decimal diffAmount = 0, bool withTentatives = false, decimal ratedefAssets = -1m,
            decimal qualParticipation = 0, bool allowDateOutOfRange = true, int? numDays = null, 
            EnmTaxPayee taxPayee = EnmTaxPayee.All)
        {
            this.Year = year;
            this.ShortnameCanton = shortnameCanton;
            this.NumDays = numDays;
            this.NameMunicipality = nameMunicipality;
            this.NumPersons = numPersons;
            this.Tariff = tariff;
            this.TaxableAssets = taxableAssets;
            this.Denomination = denomination;
            this.DenominationSpouse = denominationSpouse;
            this.NameParish = nameParish;
            this.NameParishSpouse = nameParishSpouse;
            this.NumChildren = numChildren;
            this.NumChildrenHalf = numChildrenHalf;
            this.DiffAmount = diffAmount;
            this.WithTentatives = withTentatives;
            this.RatedefAssets = ratedefAssets;
            this.QualParticipation = qualParticipation;
            this.AllowDateOutOfRange = allowDateOutOfRange;
            // The same instance is stored, not a copy, so later changes to that object show
            // through here; null is allowed and is the default.
            this.AdditionalParams = additionalParams;
            this.TaxPayee = taxPayee;
        }

        public int Year { get; set; }

        public string ShortnameCanton { get; set; }

        public int? NumDays { get; set; }

        public string NameMunicipality { get; set; }

        public int NumPersons { get; set; }

        public EnmTariffIncomeAssets Tariff { get; set; }

        public decimal TaxableAssets { get; set; }

        public EnmDenomination Denomination { get; set; }

        public EnmDenomination DenominationSpouse { get; set; }

        public string NameParish { get; set; }

        public string NameParishSpouse { get; set; }

        public int NumChildren { get; set; }

        public int NumChildrenHalf { get; set; }

        public decimal DiffAmount { get; set; }

        public bool WithTentatives { get; set; }

        public decimal RatedefAssets { get; set; }

        public decimal QualParticipation { get; set; }

        public bool AllowDateOutOfRange { get; set; }

        public TaxesAssetsAdditionalParams AdditionalParams { get; set; }

        public EnmTaxPayee TaxPayee { get; set; }
    }
}
