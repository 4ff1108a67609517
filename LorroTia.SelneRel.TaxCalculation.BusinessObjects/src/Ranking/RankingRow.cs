/*
 * A read-only view over one RankingRowResult. Each property reads through to the wrapped result
 * every time it is accessed, so changes made to that result after construction show up here. No
 * values are copied or cached.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking
{
    public class RankingRow
    {
        /// <summary>
        /// The argument is stored without a check. If it is null, construction succeeds but every
        /// getter below then throws NullReferenceException.
        /// </summary>
        public RankingRow(RankingRowResult rankingStep)
        {
            this.RankingRowResult = rankingStep;
        }

        public RankingRowResult RankingRowResult { get; private set; }
        public decimal Difference { get { return this.RankingRowResult.Difference; } }
        public CantonType CantonType { get { return this.RankingRowResult.CantonType; } }
        public int Bfs { get { return this.RankingRowResult.Bfs; } }
        public bool IsCapital { get { return this.RankingRowResult.IsCapital; } }
        public string Municipality { get { return this.RankingRowResult.Municipality; } }
        public decimal TotalTax { get { return this.RankingRowResult.TotalTax; } }
        public bool IsLowestPriceMunicipalityInCanton { get { return this.RankingRowResult.IsLowestPriceMunicipalityInCanton; } }
        public bool IsMostExpensiveMunicipalityInCanton { get { return this.RankingRowResult.IsMostExpensiveMunicipalityInCanton; } }
        public int Rank { get { return this.RankingRowResult.Rank; } }
    }
}
