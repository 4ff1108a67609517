/*
 * Holds the inputs for a tax calculation on a liquidation benefit as a serializable set of
 * settable properties. Callers either use the empty constructor and set properties one by one, or
 * use the full constructor, which copies each argument straight into the matching property without
 * checking or converting it. Federal and canton bases are kept apart as pairs of tariff and
 * amount, and each spouse field sits next to the person's own.
 */
using System;

namespace VelbeVik
{
    /// <summary>
    ///     All params for calculation of taxes on liquidation benefit.
    /// </summary>
    [Serializable]
    public class TaxesLiquidationBenefitParams
    {
        public TaxesLiquidationBenefitParams() { }

        /// <summary>
        /// Optional arguments default to no denomination, null parishes, no children, no tentative
        /// payments and allowing out-of-range dates. Year, tax kind, payee, canton, municipality,
        /// person count, both tariffs and both amounts must always be given.
        /// </summary>
        public TaxesLiquidationBenefitParams(int year, EnmTaxKind taxKind, EnmTaxPayee taxPayee, string shortnameCanton,
            string nameMunicipality, int numPersons, EnmTariffIncomeAssets tariff,
            EnmTariffIncomeAssets tariffFederation, decimal amountFederation, decimal amountCanton,
            Models.EnmDenomination denomination = Models.EnmDenomination.None,
            Models.EnmDenomination denominationSpouse = Models.EnmDenomination.None,
            string nameParish = null, string nameParishSpouse = null, int numChildren = 0, string specialValue = "",
            bool withTentatives = false, bool allowDateOutOfRange = true)
        {
            Year = year;
            TaxKind = taxKind;
            TaxPayee = taxPayee;
            ShortnameCanton = shortnameCanton;
            NameMunicipality = nameMunicipality;
            NumPersons = numPersons;
            Tariff = tariff;
            TariffFederation = tariffFederation;
            AmountFederation = amountFederation;
            AmountCanton = amountCanton;
            Denomination = denomination;
            DenominationSpouse = denominationSpouse;
            NameParish = nameParish;
            NameParishSpouse = nameParishSpouse;
            NumChildren = numChildren;
            WithTentatives = withTentatives;
            AllowDateOutOfRange = allowDateOutOfRange;
        }

        // Taxpayer - all public calculations
        public int Year { get; set; }
        public EnmTaxKind TaxKind { get; set; }
        public EnmTaxPayee TaxPayee { get; set; }
        public string ShortnameCanton { get; set; }
        public string NameMunicipality { get; set; }
        public int NumPersons { get; set; }
        public EnmTariffIncomeAssets Tariff { get; set; }
        public EnmTariffIncomeAssets TariffFederation { get; set; }
        /// <summary>
        /// The federal and canton amounts are stored independently, one per level, so each level
        /// can carry its own base.
        /// </summary>
        public decimal AmountFederation { get; set; }
        public decimal AmountCanton { get; set; }
        public Models.EnmDenomination Denomination { get; set; }
        public Models.EnmDenomination DenominationSpouse { get; set; }
        public string NameParish { get; set; }
        public string NameParishSpouse { get; set; }
        public int NumChildren { get; set; }

        public bool WithTentatives { get; set; }
        public bool AllowDateOutOfRange { get; set; }
    }
}
