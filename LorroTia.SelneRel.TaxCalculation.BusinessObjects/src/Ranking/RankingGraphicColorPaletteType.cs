using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking
{
    /// <summary>
    /// Colour palette of a ranking chart.
    /// </summary>
    [Serializable]
    public enum RankingGraphicColorPaletteType
    {
        Default,
        Alternative
    }
}
