/*
 * Extends the shared ranking parameter with the capital variant to rank and the id of the domicile
 * it refers to.
 */
using System;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking
{
    [Serializable]
    public class ProvidenceCapitalRankingParameter : RankingParameter
    {
        public ProvidenceCapitalVariant Variant { get; set; }

        public int DomicileId { get; set; }
    }
}
