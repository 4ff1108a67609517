namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking
{
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

    /// <summary>
    /// Ranglisteparameter Steuergewinn und mit Kapital.
    /// </summary>
    public class PCRankingParameter : RankingParameter
    {
        /// <summary>
        /// Gets or sets the steuergewinn und kapital variant.
        /// </summary>
        /// <value>The variant.</value>
        public ProfitCapitalVariant Variant { get; set; }

        /// <summary>
        /// Gets or sets steuerdomizil.
        /// </summary>
        public int DomicileId { get; set; }
    }
}
