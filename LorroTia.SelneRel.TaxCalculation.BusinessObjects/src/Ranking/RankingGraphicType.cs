using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking
{
    /// <summary>
    /// Chart of a ranking report.
    /// </summary>
    [Serializable]
    public enum RankingGraphicType
    {
        BarChart,
        HeatMap
    }
}
