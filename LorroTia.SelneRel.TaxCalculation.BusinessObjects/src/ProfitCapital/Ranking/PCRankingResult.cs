namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking
{
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

    /// <summary>
    /// Ranglisteresultate Steuergeinnsteuer und Kapitalsteuer.
    /// </summary>
    public class PCRankingResult : RankingResult<PCRankingRowResult>
    {
        /// <summary>
        /// Gets or sets Steuerbare Gewinn vor Steuern.
        /// </summary>
        [ExportableValue("profitBeforeTaxes")]
        public decimal ProfitBeforeTaxes { get; set; }

        /// <summary>
        /// Gets or sets Steuerbare Gewinn nach Steuern.
        /// </summary>
        [ExportableValue("profitAfterTaxes")]
        public decimal ProfitAfterTaxes { get; set; }

        /// <summary>
        /// Gets or sets Steuerbare Kapital vor Steuern.
        /// </summary>
        [ExportableValue("capitalBeforeTaxes")]
        public decimal CapitalBeforeTaxes { get; set; }

        /// <summary>
        /// Gets or sets Steuerbare Kapital nach Steuern.
        /// </summary>
        [ExportableValue("capitalAfterTaxes")]
        public decimal CapitalAfterTaxes { get; set; }

        /// <summary>
        /// Gets or sets Steuerbarer Gewinn kantonal.
        /// </summary>
        public decimal TaxableProfitCanton { get; set; }

        /// <summary>
        /// Gets or sets Steuerbarer Gewinn Bund.
        /// </summary>
        public decimal TaxableProfitFederation { get; set; }

        /// <summary>
        /// Gets or sets Steuerbare Kapital.
        /// </summary>
        public decimal TaxableCapital { get; set; }

        /// <summary>
        /// Gets or sets Beteiligungstarif Bund.
        /// </summary>
        public decimal ParticipationRateFederation { get; set; }

        /// <summary>
        /// Gets or sets Beteiligungstarif Kapitalsteuer.
        /// </summary>
        public decimal ParticipationRateCapital { get; set; }

        /// <summary>
        /// Gets or sets Beteiligungstarif Kantonale Gewinnsteuer.
        /// </summary>
        public decimal ParticipationRateCanton { get; set; }

        /// <summary>
        /// Gets or sets Total vor der Steuern Bund.
        /// </summary>
        public decimal BeforeTaxesFederalTotal { get; set; }

        /// <summary>
        /// Gets or sets Anteilsbeteiligung Kanton (%).
        /// </summary>
        public decimal NetParticipationCanton { get; set; }

        /// <summary>
        /// Gets or sets Anteilsbeteiligung Bund (%).
        /// </summary>
        public decimal NetParticipationFederation { get; set; }

        /// <summary>
        /// Gets or sets Anteilsbeteiligung Kapital (%)
        /// </summary>
        public decimal NetParticipationCapital { get; set; }

        /// <summary>
        /// Gets or sets <see cref="LegalFormType"/>.
        /// </summary>
        public LegalFormType LegalFormType { get; set; }

        /// <summary>
        /// Gets or sets Steuerperiode.
        /// </summary>
        public int TaxYear { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether was Detailberechnungen gibt oder nicht.
        /// </summary>
        public bool IsDetailEmpty { get; set; }
    }
}
