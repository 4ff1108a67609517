namespace LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking
{
    /// <summary>
    /// Indexes of the bar series of a ranking plot, as the other ranking plots number them.
    /// </summary>
    public static class RankingPlotBarSeriesType
    {
        public const int LowestPriceMunicipality = 0;

        public const int Capital = 1;

        public const int MostExpensiveMunicipality = 2;
    }

    /// <summary>
    /// Indexes of the tax type series stacked in one ranking bar, as the other ranking plots number them.
    /// </summary>
    public static class RankingPlotTaxType
    {
        public const int Federal = 1;

        public const int Canton = 2;

        public const int Municipality = 3;

        public const int Parish = 4;
    }
}
