/*
 * Collects the switches and rates that steer an analysis: which of the two persons is analysed,
 * which kinds of benefits, assets and incomes are taken in, and the interest, inflation and
 * conversion figures applied to amounts.
 */
#region Using Directives


#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common
{
    public class ProvidenceSettings
    {
        #region public properties

        public decimal CapitalInterestRate { get; set; }

        public int WaitingPeriodInDays { get; set; }

        public bool AnalyseLeading { get; set; }

        public bool AnalyseSecond { get; set; }

        public bool AnalyseIncludingSpouseBenefits { get; set; }

        public bool AnalyseIncludingAssets { get; set; }

        public bool AnalyseIncludingIncome { get; set; }

        public bool AnalyseIncludingOffers { get; set; }

        public bool AnalyseIncludingShortTermDisability { get; set; }

        /// <summary>
        /// True when the partner's regular benefits are analysed instead of the alternate ones.
        /// </summary>
        public bool AnalysePartnerRegularBenefit { get; set; }

        public decimal InflationIndex { get; set; }

        public bool LobBenefitsWithInterest { get; set; }

        public decimal TemporaryPensionInterestRate { get; set; }

        /// <summary>
        /// Has no initializer, so it stays null until assigned; a new CustomPensionConversionRates
        /// already holds an empty table collection.
        /// </summary>
        public PensionConversionRates.CustomPensionConversionRates CustomPensionConversionRates { get; set; }

        #endregion
    }
}
