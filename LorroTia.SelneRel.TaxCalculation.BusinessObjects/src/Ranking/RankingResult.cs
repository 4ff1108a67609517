/*
 * A serializable container for the rows of a ranking, typed to RankingRowResult or a subclass of
 * it.
 */
using LorroTia.SelneRel.BusinessObjects.Export;
using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking
{
    [Serializable]
    public class RankingResult<TRowResult> where TRowResult : RankingRowResult
    {
        public RankingResult()
        {
            StepResults = new Collection<TRowResult>();
        }

        /// <summary>
        /// Starts as an empty collection, but the public setter can replace it, including with
        /// null.
        /// </summary>
        [ExportableChildList("rankingRows", "rankingRow")]
        public Collection<TRowResult> StepResults { get; set; }
    }
}
