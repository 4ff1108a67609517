namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking
{
    using System;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

    /// <summary>
    /// Ranglisteresultate Erbschafts- und Schenkungsteuer.
    /// </summary>
    [Serializable]
    public class IGRankingResult : RankingResult<IGRankingRowResult>
    {
        /// <summary>
        /// Gets or sets Vermögenswert.
        /// Gibt die Kapital den Leiberente für alle Beteiligten an
        /// </summary>
        [ExportableValue("inheritedAmount")]
        public decimal InheritedAmount { get; set; }
       
        /// <summary>
        /// Gets or sets Steuerperiode.
        /// </summary>
        public int TaxYear { get; set; }

        /// <summary>
        /// Gets or sets Begünstigte.
        /// </summary>
        public BeneficiaryType Beneficiary { get; set; }

        /// <summary>
        /// Gets or sets Total Succession.
        /// </summary>
        public decimal TotalSuccession { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Schenkung oder nicht.
        /// </summary>
        public bool IsGift { get; set; }
    }
}
