/*
 * Builds three chart bars for the providence capital ranking: the lowest-price municipality, the
 * capital and the most expensive municipality in the canton. For each sorted result list it takes
 * the first row flagged for each role and appends four tax-type series (federal, canton,
 * municipality, parish) to that role's bar. Each series gets its colour from the palette and a
 * label looked up in the given culture. A role with no flagged row still gets its four series,
 * each with a value of zero.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using OxyPlot;

/// <summary>
/// Ranking plot builder for the providence capital ranking.
/// </summary>
internal class ProvidenceCapitalRankingPlot : RankingPlotBuilder<ProvidenceCapitalRankingRowResult, ProvidenceCapitalRankingResult, ProvidenceCapitalRankingColorPalette>
{

    /// <summary>
    /// Gets the bar plot bars.
    /// </summary>
    /// <param name="sortedRankingResultsCollection">The sorted ranking results collection.</param>
    /// <param name="culture">The culture.</param>
    /// <param name="plotModel">The plot model.</param>
    /// <param name="colorPalette">The color palette.</param>
    /// <returns></returns>
    protected override Collection<RankingPlotBarSeries> CreateBarSeries(IEnumerable<List<ProvidenceCapitalRankingRowResult>> sortedRankingResultsCollection, CultureInfo culture,
       PlotModel plotModel, ProvidenceCapitalRankingColorPalette colorPalette)
    {

        // The constructor arguments 0, 1 and 2 set these bars apart; the return order below
        // follows the same sequence.
        RankingPlotBarSeries rankingPlotLowestPrice = new RankingPlotBarSeries(0);
        RankingPlotBarSeries rankingPlotCapital = new RankingPlotBarSeries(1);
        RankingPlotBarSeries rankingPlotMostExpensive = new RankingPlotBarSeries(2);

        // This collection is declared once but replaced on every pass, so each list gets its own
        // set of row lookups.
        Collection<KeyValuePair<RankingPlotBarSeries, ProvidenceCapitalRankingRowResult>> specialBarSeries;

        var barSeries = new Collection<RankingPlotBarSeries>();

        // The bar objects are shared by all lists, so their series add up: with two lists, each
        // bar ends with eight tax-type series, four per list.
        foreach (var sortedRankingResults in sortedRankingResultsCollection)
        {
            // FirstOrDefault returns null when no row carries the flag and returns only the first
            // match when several do.
            specialBarSeries = new Collection<KeyValuePair<RankingPlotBarSeries, ProvidenceCapitalRankingRowResult>>
                                   {
                                       new KeyValuePair<RankingPlotBarSeries, ProvidenceCapitalRankingRowResult>(rankingPlotLowestPrice, sortedRankingResults.FirstOrDefault(row => row.IsLowestPriceMunicipalityInCanton)),
                                       new KeyValuePair<RankingPlotBarSeries, ProvidenceCapitalRankingRowResult>(rankingPlotMostExpensive, sortedRankingResults.FirstOrDefault(row => row.IsMostExpensiveMunicipalityInCanton)),
                                       new KeyValuePair<RankingPlotBarSeries, ProvidenceCapitalRankingRowResult>(rankingPlotCapital, sortedRankingResults.FirstOrDefault(row => row.IsCapital)),
                                   };

            foreach (var rankingResult in specialBarSeries)
            {
                // Federal
                var rankingPlotFederalSeries = new RankingPlotTaxTypeSeries(1, colorPalette.TaxFederal.ToOxyColor(), Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.RankingPlotSeriesFederal), culture));
                // The null-conditional access with ?? 0 turns a missing row into a zero-height
                // item instead of an exception.
                rankingPlotFederalSeries.RankingPlotBarItems.Add(new RankingPlotBarItem(rankingResult.Value?.TaxFederation ?? 0));
                rankingResult.Key.RankingPlotTaxTypeSeries.Add(rankingPlotFederalSeries);

                // Canton
                var rankingPlotCantonSeries = new RankingPlotTaxTypeSeries(2, colorPalette.TaxCanton.ToOxyColor(), Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.RankingPlotSeriesCanton), culture));
                // Canton tax comes from TaxCanton, in the same way the federal series reads
                // TaxFederation.
                rankingPlotCantonSeries.RankingPlotBarItems.Add(new RankingPlotBarItem(rankingResult.Value?.TaxCanton ?? 0));
                rankingResult.Key.RankingPlotTaxTypeSeries.Add(rankingPlotCantonSeries);

                // Municipality
                var rankingPlotMunicipalitySeries = new RankingPlotTaxTypeSeries(3, colorPalette.TaxMunicipality.ToOxyColor(), Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.RankingPlotSeriesMunicipality), culture));
                // The municipality series reads TaxCantonMunicipality.
                rankingPlotMunicipalitySeries.RankingPlotBarItems.Add(new RankingPlotBarItem(rankingResult.Value?.TaxCantonMunicipality ?? 0));
                rankingResult.Key.RankingPlotTaxTypeSeries.Add(rankingPlotMunicipalitySeries);

                // Parish
                var rankingPlotParishSeries = new RankingPlotTaxTypeSeries(4, colorPalette.TaxParish.ToOxyColor(), Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.RankingPlotSeriesParish), culture));
                // The parish series reads TaxCantonParish; the fourth id keeps it after the other
                // three tax types.
                rankingPlotParishSeries.RankingPlotBarItems.Add(new RankingPlotBarItem(rankingResult.Value?.TaxCantonParish ?? 0));
                rankingResult.Key.RankingPlotTaxTypeSeries.Add(rankingPlotParishSeries);
            }
        }
        // The bars are returned as lowest, capital, most expensive, which differs from the order
        // used to build them above.
        barSeries.Add(rankingPlotLowestPrice);
        barSeries.Add(rankingPlotCapital);
        barSeries.Add(rankingPlotMostExpensive);

        return barSeries;
    }
}
