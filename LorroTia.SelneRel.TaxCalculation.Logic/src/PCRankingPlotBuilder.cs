/*
 * Builds the three bar series of the profit capital ranking plot by overriding the base builder's
 * series step. For each group of row results it picks the rows flagged as lowest priced, most
 * expensive and capital, and splits each row's taxes into federal, canton, municipality and parish
 * amounts. These become four colored tax-type series, which are appended to the matching bar
 * series. The three bar series are shared across all groups and are returned in lowest price,
 * capital, most expensive order.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using OxyPlot;

using LorroTia.EvriVia.UtilitiesStandard.Reflection;

using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;


/// <summary>
/// Builds the ranking plot of the profit capital ranking.
/// </summary>
internal class PCRankingPlotBuilder : RankingPlotBuilder<PCRankingRowResult, PCRankingResult, PCRankingColorPalette>
{
	/// <summary>
	/// Creates the bar series of the lowest price municipality, the capital and the most expensive municipality.
	/// </summary>
	/// <param name="rowResultGroups">The grouped row results.</param>
	/// <param name="culture">The culture of the plot texts.</param>
	/// <param name="plotModel">The plot model.</param>
	/// <param name="colorPalette">The color palette.</param>
	/// <returns>The bar series of the plot.</returns>
	protected override Collection<RankingPlotBarSeries> CreateBarSeries(
		IEnumerable<List<PCRankingRowResult>> rowResultGroups,
		CultureInfo culture,
		PlotModel plotModel,
		PCRankingColorPalette colorPalette)
	{
		Collection<RankingPlotBarSeries> barSeries = new Collection<RankingPlotBarSeries>();

		// Created once outside the loop, so every group appends to the same three series; with two
		// groups each bar series ends up with eight tax-type series, four per group.
		RankingPlotBarSeries lowestPriceSeries = new RankingPlotBarSeries(RankingPlotBarSeriesType.LowestPriceMunicipality);
		RankingPlotBarSeries capitalSeries = new RankingPlotBarSeries(RankingPlotBarSeriesType.Capital);
		RankingPlotBarSeries mostExpensiveSeries = new RankingPlotBarSeries(RankingPlotBarSeriesType.MostExpensiveMunicipality);

		foreach (List<PCRankingRowResult> rowResults in rowResultGroups)
		{
			// Pairs each bar series with the row it shows for this group; if several rows carry
			// the same flag, only the first one is used.
			Collection<KeyValuePair<RankingPlotBarSeries, PCRankingRowResult>> seriesRows =
				new Collection<KeyValuePair<RankingPlotBarSeries, PCRankingRowResult>>();
			// FirstOrDefault yields null when a group has no flagged row, and that row's bars then
			// show zero amounts.
			seriesRows.Add(new KeyValuePair<RankingPlotBarSeries, PCRankingRowResult>(
				lowestPriceSeries,
				rowResults.FirstOrDefault(row => row.IsLowestPriceMunicipalityInCanton)));
			// A row with more than one flag set appears in each matching bar series.
			seriesRows.Add(new KeyValuePair<RankingPlotBarSeries, PCRankingRowResult>(
				mostExpensiveSeries,
				rowResults.FirstOrDefault(row => row.IsMostExpensiveMunicipalityInCanton)));
			seriesRows.Add(new KeyValuePair<RankingPlotBarSeries, PCRankingRowResult>(
				capitalSeries,
				rowResults.FirstOrDefault(row => row.IsCapital)));

			// Fresh tax-type series are made for every pair, each holding one bar item, so no
			// tax-type series is shared between bar series or groups.
			foreach (KeyValuePair<RankingPlotBarSeries, PCRankingRowResult> seriesRow in seriesRows)
			{
				// The legend text is looked up by resource property name in the given culture, so
				// the plot language follows that parameter rather than the current UI culture.
				RankingPlotTaxTypeSeries federalSeries = new RankingPlotTaxTypeSeries(
					RankingPlotTaxType.Federal,
					colorPalette.TaxFederal.ToOxyColor(),
					Resources.ResourceManager.GetString(
						PropertyHelper<Resources>.GetPropertyName(() => Resources.RankingPlotSeriesFederal),
						culture));
				RankingPlotTaxTypeSeries cantonSeries = new RankingPlotTaxTypeSeries(
					RankingPlotTaxType.Canton,
					colorPalette.TaxCanton.ToOxyColor(),
					Resources.ResourceManager.GetString(
						PropertyHelper<Resources>.GetPropertyName(() => Resources.RankingPlotSeriesCanton),
						culture));
				RankingPlotTaxTypeSeries municipalitySeries = new RankingPlotTaxTypeSeries(
					RankingPlotTaxType.Municipality,
					colorPalette.TaxMunicipality.ToOxyColor(),
					Resources.ResourceManager.GetString(
						PropertyHelper<Resources>.GetPropertyName(() => Resources.RankingPlotSeriesMunicipality),
						culture));
				RankingPlotTaxTypeSeries parishSeries = new RankingPlotTaxTypeSeries(
					RankingPlotTaxType.Parish,
					colorPalette.TaxParish.ToOxyColor(),
					Resources.ResourceManager.GetString(
						PropertyHelper<Resources>.GetPropertyName(() => Resources.RankingPlotSeriesParish),
						culture));

				// The federal bar takes the profit federal tax, while the canton, municipality and
				// parish bars take their total tax amounts.
				RankingPlotBarItem federalItem = new RankingPlotBarItem(seriesRow.Value?.ProfitFederalTax ?? 0);
				RankingPlotBarItem cantonItem = new RankingPlotBarItem(seriesRow.Value?.TotalTaxCanton ?? 0);
				RankingPlotBarItem municipalityItem = new RankingPlotBarItem(seriesRow.Value?.TotalTaxMunicipality ?? 0);
				RankingPlotBarItem parishItem = new RankingPlotBarItem(seriesRow.Value?.TotalTaxParish ?? 0);

				federalSeries.RankingPlotBarItems.Add(federalItem);
				cantonSeries.RankingPlotBarItems.Add(cantonItem);
				municipalitySeries.RankingPlotBarItems.Add(municipalityItem);
				parishSeries.RankingPlotBarItems.Add(parishItem);

				// This add order fixes the federal, canton, municipality, parish sequence of
				// tax-type series within each bar series.
				seriesRow.Key.RankingPlotTaxTypeSeries.Add(federalSeries);
				seriesRow.Key.RankingPlotTaxTypeSeries.Add(cantonSeries);
				seriesRow.Key.RankingPlotTaxTypeSeries.Add(municipalitySeries);
				seriesRow.Key.RankingPlotTaxTypeSeries.Add(parishSeries);
			}
		}

		// The final order is independent of the order in which the rows were paired above.
		barSeries.Add(lowestPriceSeries);
		barSeries.Add(capitalSeries);
		barSeries.Add(mostExpensiveSeries);

		// With no groups, the three bar series are returned without any tax-type series.
		return barSeries;
	}
}
