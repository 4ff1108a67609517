/*
 * A serializable input for a ranking that names the cantons to include and the kind of entries to
 * show.
 */
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.SelneRel.BusinessObjects;
using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking
{
    [Serializable]
    public class RankingParameter
    {
        /// <summary>
        /// Not initialized, so it stays null until a caller assigns a collection.
        /// </summary>
        public Collection<CantonType> Cantons { get; set; }
        public RankingShowType RankingShowType { get; set; }
    }
}
