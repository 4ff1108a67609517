namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital
{
    using System;

    using LorroTia.SelneRel.BusinessObjects.Export;

    /// <summary>
    /// Das ProfitCapitalTaxReformOasiFinancingResult hält die Resultatewerte der Rechnung "Reforma fiscale en Faveur de l'AVS (RFFA)" für eine Steuerperiode fest.
    /// </summary>
    [Serializable]
    public class ProfitCapitalTaxReformOasiFinancingResult
    {
        /// <summary>
        /// Gets or sets total der Abzuege (gekappt und ungekappt).
        /// Die Abzuege wurden im <see cref="DeductionTotalLimited"/> gekappt
        /// </summary>
        [ExportableValue("totalDeductions")]
        public decimal? TotalDeductions { get; set; }

        /// <summary>
        /// Gets or sets Brutto-Patent-Box-Gewinn.
        /// </summary>
        [ExportableValue("grossProfitPatentbox")]
        public decimal GrossProfitPatentbox { get; set; }

        /// <summary>
        /// Gets or sets Aufloesung versteckter Reserven.
        /// </summary>
        [ExportableValue("releaseHiddenReserves")]
        public decimal? ReleaseHiddenReserves { get; set; }

        /// <summary>
        /// Gets or sets Netto-Patent-Box-Gewinn.
        /// </summary>
        [ExportableValue("reliefProfitPatentbox")]
        public decimal? ReliefProfitPatentbox { get; set; }

        /// <summary>
        /// Gets or sets Buchungssatz.
        /// </summary>
        [ExportableValue("offsettingEntry")]
        public decimal? OffsettingEntry { get; set; }

        /// <summary>
        /// Gets or sets Total Forschung und Entwicklung.
        /// </summary>
        [ExportableValue("totalResearchDevelopment")]
        public decimal? TotalResearchDevelopment { get; set; }

        /// <summary>
        /// Gets or sets Sondersteuerzustellung.
        /// </summary>
        [ExportableValue("specialEntryTax")]
        public decimal? SpecialEntryTax { get; set; }

        /// <summary>
        /// Gets or sets Zusätzliches steuerbares Kapital.
        /// </summary>
        [ExportableValue("additionalTaxableCapitalHiddenReserves")]
        public decimal? AdditionalTaxableCapitalHiddenReserves { get; set; }

        /// <summary>
        /// Gets or sets Forschung und Entwicklung.
        /// </summary>
        [ExportableValue("researchDevelopment")]
        public decimal? ResearchDevelopment { get; set; }

        /// <summary>
        /// Gets or sets Forschung und Entwicklung zusaetzlicher Abzug.
        /// </summary>
        [ExportableValue("researchDevelopmentAdditionalDeduction")]
        public decimal? ResearchDevelopmentAdditionalDeduction { get; set; }

        /// <summary>
        /// Gets or sets Abzug eigenfinanziert.
        /// </summary>
        [ExportableValue("deductionSelfFinancing")]
        public decimal? DeductionSelfFinancing { get; set; }

        /// <summary>
        /// Gets or sets Ordentlicher Gewinn vor Patent-Box.
        /// </summary>
        [ExportableValue("ordinaryProfitBefore")]
        public decimal? OrdinaryProfitBefore { get; set; }

        /// <summary>
        /// Gets or sets Total der Abzuege, gekappt.
        /// </summary>
        public decimal? DeductionTotalLimited { get; set; }

        /// <summary>
        /// Gets the Inverse vorzeichen <see cref="DeductionTotalLimited"/>.
        /// </summary>
        [ExportableValue("deductionTotalLimited")]
        public decimal? ReportDeductionTotalLimited
        {
            // The export reads this property, not DeductionTotalLimited, so reports show the
            // capped deduction total with its sign flipped. A stored value of 5000 is reported as
            // -5000, and -1200 is reported as 1200.
            get
            {
                // Lifted arithmetic on a null decimal? would give null anyway. The explicit check
                // keeps the null case visible and returns early.
                if (this.DeductionTotalLimited.HasValue)
                {
                    // Multiplying by -1 only flips the sign. The scale is unchanged, so 12.50
                    // becomes -12.50 and zero stays zero.
                    return this.DeductionTotalLimited.Value * (-1);
                }

                // Reached only when no capped total has been set. The export then gets null rather
                // than zero, so a missing deduction stays distinguishable from a zero deduction.
                return this.DeductionTotalLimited;
            }
        }

        /// <summary>
        /// Kantonaler Gewinnsteuer Grundlage.
        /// </summary>
        public decimal TaxableProfitCanton { get; set; }

        /// <summary>
        /// Gets or sets Bundes Gewinnsteuer Grundlage.
        /// </summary>
        public decimal TaxableProfitFederation { get; set; }

        /// <summary>
        /// Gets or sets Kapital Steuergrundlage.
        /// </summary>
        public decimal TaxableCapital { get; set; }

        /// <summary>
        /// Gets or sets Tarif Gewinnsteuer Kanton.
        /// </summary>
        public decimal RateDefProfitCanton { get; set; }

        /// <summary>
        /// Gets or sets Tarif Gewinn Bund.
        /// </summary>
        public decimal RateDefProfitFederation { get; set; }

        /// <summary>
        /// Gets or sets Tarif Kapital.
        /// </summary>
        public decimal RateDefCapital { get; set; }
    }
}
