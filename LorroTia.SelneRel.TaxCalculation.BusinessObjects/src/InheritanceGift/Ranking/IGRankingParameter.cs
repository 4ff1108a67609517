namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking
{
    using System;

    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

    /// <summary>
    /// Ranglisteparameter Erbschafts- und Schenkungsteuer.
    /// </summary>
    [Serializable]
    public class IGRankingParameter : RankingParameter
    {
        /// <summary>
        /// Gets or sets Steuerperiode Variant.
        /// </summary>
        public InheritanceGiftVariant Variant { get; set; }

        /// <summary>
        /// Gets or sets steuerdomizil.
        /// </summary>
        public int DomicileId { get; set; }
    }
}
