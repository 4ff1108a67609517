using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking
{
    /// <summary>
    /// Which municipalities a ranking shows: all, the capitals with the cheapest and dearest
    /// municipality of each canton (benchmark data), or the capitals (main locations) only.
    /// </summary>
    [Serializable]
    public enum RankingShowType
    {
        Municipalities,
        BenchmarkData,
        MainLocations
    }
}
