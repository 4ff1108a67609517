using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Income and asset tax input of one taxpayer at one domicile, for the ranking over cantons and municipalities.
    /// </summary>
    public class IACalculationParameter
    {
        public int TaxYear { get; set; }

        public CantonType Canton { get; set; }

        public string Municipality { get; set; }

        public bool IsInitialMunicipality { get; set; }

        public int NumPersons { get; set; }

        public int NumChildren { get; set; }

        /// <summary>
        /// Nullable, so a missing day count is distinct from zero days.
        /// </summary>
        public int? NumDays { get; set; }

        public TariffType TariffType { get; set; }

        /// <summary>
        /// The federal tariff is set separately and may differ from the cantonal one.
        /// </summary>
        public TariffType TariffTypeFederation { get; set; }

        public DenominationType Denomination { get; set; }

        public DenominationType DenominationSpouse { get; set; }

        public string ParishLeading { get; set; }

        public string ParishSecond { get; set; }

        public decimal TaxableIcomeFederation { get; set; }

        public decimal TaxableIncomeCanton { get; set; }

        public decimal TaxableAssets { get; set; }

        public decimal DiffAmount { get; set; }

        public decimal RateDefIncomeFederation { get; set; }

        public decimal RateDefIncomeCanton { get; set; }

        public decimal RateDefAssets { get; set; }

        public decimal PrivilegedFederation { get; set; }

        public decimal PrivilegedCanton { get; set; }

        public decimal PrivilegedAssets { get; set; }

        /// <summary>
        /// The amounts from here on are nullable and can be left out. The amounts above read zero
        /// when unset.
        /// </summary>
        public decimal? TotalSocialDeductions { get; set; }

        public decimal? IncomeSecondEarner { get; set; }

        public decimal? InvestmentIncome { get; set; }

        public decimal? NetIncome { get; set; }

        public decimal? PrivilegedDividend { get; set; }

        public decimal? RebateGe { get; set; }

        public decimal? IncomeMovableProperty { get; set; }

        /// <summary>
        /// Both flags default to false when not set.
        /// </summary>
        public bool WithTentatives { get; set; }

        public bool AllowOutOfRange { get; set; }
    }
}
