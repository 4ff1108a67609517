using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Profit and capital tax input of a legal body after taxes (taxable values), for the ranking over cantons.
    /// </summary>
    public class PCCalculationAfterParameter
    {
        public int TaxYear { get; set; }

        public CantonType Canton { get; set; }

        /// <summary>
        /// A string, so it is null unless set.
        /// </summary>
        public string NameMunicipality { get; set; }

        public LegalFormType LegalFormType { get; set; }

        public bool IdealPurpose { get; set; }

        public decimal TaxableProfitFederation { get; set; }

        public decimal TaxableProfitCanton { get; set; }

        public decimal TaxableProfitRegular { get; set; }

        public decimal TaxableCapital { get; set; }

        public decimal TaxableProfitSpecialRateCanton { get; set; }

        public decimal ParticipationDedutionFederation { get; set; }

        public decimal ParticipationDedutionCanton { get; set; }

        public decimal ParticipationDedutionCapitalRate { get; set; }

        public decimal ProportionalCapital { get; set; }

        public decimal DividendNextYear { get; set; }

        public decimal DiffAmount { get; set; }

        /// <summary>
        /// Defaults to false when unset.
        /// </summary>
        public bool WithTentatives { get; set; }

        /// <summary>
        /// The rate-defining values are nullable, so unset differs from zero. The taxable amounts
        /// above read zero when unset.
        /// </summary>
        public decimal? RateDefProfitFederation { get; set; }

        public decimal? RateDefProfitCanton { get; set; }

        public decimal? RateDefProfitRegular { get; set; }

        public decimal? RateDefCapital { get; set; }

        /// <summary>
        /// From here on, the members match those of PCCalculationBeforeParameter name for name.
        /// </summary>
        public int Period { get; set; }

        public decimal RealEstateValue { get; set; }

        public decimal GrossIncomeWholeSale { get; set; }

        public decimal GrossIncomeFabrication { get; set; }

        public decimal GrossIncomeMisc { get; set; }

        public decimal InvestedCapital { get; set; }
    }
}
