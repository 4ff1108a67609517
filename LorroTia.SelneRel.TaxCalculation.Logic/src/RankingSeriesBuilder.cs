using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;

using OxyPlot;

using Properties = LorroTia.SelneRel.TaxCalculation.Logic.Properties;

/// <summary>
/// Helper class to plot a bar chart based on the quick and correct income tax ranking.
/// </summary>
/// <seealso cref="RankingPlotBuilder{TRow, TResult, TPalette}"/>
internal class RankingSeriesBuilder : RankingPlotBuilder<IARankingRowResult, IARankingResult, IARankingColorPalette>
{
	/// <summary>
	/// Gets plot series of a bar chart based on passed parameters.
	/// </summary>
	/// <param name="ranking">ranking containing ranking result and additional parameters.</param>
	/// <param name="cultureInfo">The culture info.</param>
	/// <param name="plotModel">plot model of the chart.</param>
	/// <param name="colorPalette">Palette.</param>
	/// <returns>
	/// series to plot as a bar chart.
	/// </returns>
	protected override Collection<RankingPlotBarSeries> CreateBarSeries(
		IEnumerable<List<IARankingRowResult>> ranking,
		CultureInfo cultureInfo,
		PlotModel plotModel,
		IARankingColorPalette colorPalette)
	{
		// Three group series, one per municipality role, with group indices 0, 1 and 2; the
		// returned collection keeps this same order.
		var groupPlotBarSeriesInner = new RankingPlotBarSeries(0);
		var groupPlotBarSeriesMiddle = new RankingPlotBarSeries(1);
		var groupPlotBarSeriesOuter = new RankingPlotBarSeries(2);

		foreach (var rankingValue in ranking)
		{
			// Each ranking entry contributes one bar to every group: the cheapest municipality in
			// the canton, the capital and the most expensive one. FirstOrDefault yields null when
			// a role is absent, and that role's bars then show zero amounts.
			var variantLowest = new Collection<KeyValuePair<RankingPlotBarSeries, IARankingRowResult>>
			{
				new KeyValuePair<RankingPlotBarSeries, IARankingRowResult>(
					groupPlotBarSeriesInner,
					rankingValue.FirstOrDefault(o => o.IsLowestPriceMunicipalityInCanton)),

				new KeyValuePair<RankingPlotBarSeries, IARankingRowResult>(
					groupPlotBarSeriesMiddle,
					rankingValue.FirstOrDefault(o => o.IsCapital)),

				new KeyValuePair<RankingPlotBarSeries, IARankingRowResult>(
					groupPlotBarSeriesOuter,
					rankingValue.FirstOrDefault(o => o.IsMostExpensiveMunicipalityInCanton))
			};

			// Each role gets four fresh tax-type series with one bar item each, so every group
			// series holds four tax-type series per ranking entry.
			foreach (var variant in variantLowest)
			{
				// Tax-type indices 1 to 4 fix the stacking order: federal, cantonal, municipal,
				// then church.
				var rankingPlotTaxTypeSeriesFederation = new RankingPlotTaxTypeSeries(
					1,
					colorPalette.TaxFederal.ToOxyColor(),
					Properties.Resources.ResourceManager.GetString(
						PropertyHelper<Properties.Resources>.GetPropertyName(() => Properties.Resources.RankingPlotSeriesFederal),
						cultureInfo));

				rankingPlotTaxTypeSeriesFederation.RankingPlotBarItems.Add(
					new RankingPlotBarItem(variant.Value?.TaxFederation ?? 0));

				var rankingPlotTaxTypeSeriesCanton = new RankingPlotTaxTypeSeries(
					2,
					colorPalette.TaxCanton.ToOxyColor(),
					Properties.Resources.ResourceManager.GetString(
						PropertyHelper<Properties.Resources>.GetPropertyName(() => Properties.Resources.RankingPlotSeriesCanton),
						cultureInfo));

				rankingPlotTaxTypeSeriesCanton.RankingPlotBarItems.Add(
					new RankingPlotBarItem(variant.Value?.TaxCanton ?? 0));

				var rankingPlotTaxTypeSeriesMunicipality = new RankingPlotTaxTypeSeries(
					3,
					colorPalette.TaxMunicipality.ToOxyColor(),
					Properties.Resources.ResourceManager.GetString(
						PropertyHelper<Properties.Resources>.GetPropertyName(() => Properties.Resources.RankingPlotSeriesMunicipality),
						cultureInfo));

				rankingPlotTaxTypeSeriesMunicipality.RankingPlotBarItems.Add(
					new RankingPlotBarItem(variant.Value?.TaxMunicipality ?? 0));

				var rankingPlotTaxTypeSeriesParish = new RankingPlotTaxTypeSeries(
					4,
					colorPalette.TaxParish.ToOxyColor(),
					Properties.Resources.ResourceManager.GetString(
						PropertyHelper<Properties.Resources>.GetPropertyName(() => Properties.Resources.RankingPlotSeriesParish),
						cultureInfo));

				rankingPlotTaxTypeSeriesParish.RankingPlotBarItems.Add(
					new RankingPlotBarItem(variant.Value?.TaxChurch ?? 0));

				// The order of these adds matches the tax-type indices and therefore the order in
				// which the stacked segments appear.
				variant.Key.RankingPlotTaxTypeSeries.Add(rankingPlotTaxTypeSeriesFederation);
				variant.Key.RankingPlotTaxTypeSeries.Add(rankingPlotTaxTypeSeriesCanton);
				variant.Key.RankingPlotTaxTypeSeries.Add(rankingPlotTaxTypeSeriesMunicipality);
				variant.Key.RankingPlotTaxTypeSeries.Add(rankingPlotTaxTypeSeriesParish);
			}
		}

		var collection = new Collection<RankingPlotBarSeries>
		{
			groupPlotBarSeriesInner,
			groupPlotBarSeriesMiddle,
			groupPlotBarSeriesOuter
		};

		return collection;
	}
}
