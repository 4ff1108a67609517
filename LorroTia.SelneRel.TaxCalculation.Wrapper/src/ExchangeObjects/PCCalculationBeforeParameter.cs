using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// Profit and capital tax input of a legal body before taxes, for the ranking over cantons.
    /// </summary>
    public class PCCalculationBeforeParameter
    {
        public int TaxYear { get; set; }

        public CantonType Canton { get; set; }

        public string NameMunicipality { get; set; }

        public LegalFormType LegalFormType { get; set; }

        public bool IdealPurpose { get; set; }

        /// <summary>
        /// Profits before taxes, given separately for federation and canton.
        /// </summary>
        public decimal ProfitFederation { get; set; }

        public decimal ProfitCanton { get; set; }

        public decimal ProfitRealestatesFederation { get; set; }

        public decimal ProfitRealestatesCanton { get; set; }

        public decimal CapitalRealestates { get; set; }

        public decimal ProfitSpecialRateCanton { get; set; }

        public decimal Capital { get; set; }

        /// <summary>
        /// Net participation deductions, one each for federal profit, cantonal profit and capital.
        /// </summary>
        public decimal NetParticipationDedutionFederation { get; set; }

        public decimal NetParticipationDedutionCanton { get; set; }

        public decimal NetParticipationDedutionCapital { get; set; }

        public decimal ProportionalCapital { get; set; }

        public decimal DividendNextYear { get; set; }

        public decimal DiffAmount { get; set; }

        public bool WithTentatives { get; set; }

        /// <summary>
        /// Nullable, so unset rate-defining values differ from zero, unlike the plain amounts
        /// above.
        /// </summary>
        public decimal? RateDefProfitFederation { get; set; }

        public decimal? RateDefProfitCanton { get; set; }

        public decimal? RateDefProfitRegular { get; set; }

        public decimal? RateDefCapital { get; set; }

        /// <summary>
        /// From here on, the members match those of PCCalculationAfterParameter name for name.
        /// </summary>
        public int Period { get; set; }

        public decimal RealEstateValue { get; set; }

        public decimal GrossIncomeWholeSale { get; set; }

        public decimal GrossIncomeFabrication { get; set; }

        public decimal GrossIncomeMisc { get; set; }

        public decimal InvestedCapital { get; set; }
    }
}
