/*
 * Builds two views of a ranking result: a stacked horizontal bar chart as an OxyPlot model, and a
 * Swiss canton map rendered to SVG. For the chart, step results are grouped by canton, and each
 * group becomes one category label. The amount axis is sized from the largest total tax. The
 * subclass's CreateBarSeries supplies the bar data, which FillBarSeries turns into stacked
 * BarSeries bound to both axes by key. The map path goes through the shared SwissMapPlotController
 * singleton: it builds the map, sets the palette, applies the gradients and then reads the palette
 * colours for the SVG legend.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using LorroTia.SelneRel.SwissMap;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects;
using JetBrains.Annotations;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;
using LorroTia.EvriVia.Utilities.Geometry;

/// <summary>
/// T0 is one row of the ranking, and T1 holds those rows in StepResults. T2 is only passed on to
/// the subclass's CreateBarSeries.
/// </summary>
internal abstract class RankingPlotBuilder<T0, T1, T2>
where T0 : RankingRowResult
where T1 : RankingResult<T0>
{
    /// <summary>
    /// Creates a plot model containing a bar plot.
    /// </summary>
    /// <param name="result">The ranking result, which should be plot.</param>
    /// <param name="language">The language.</param>
    /// <param name="resultInput">The input for the ranking calculation</param>
    /// <returns>Plot model</returns>
    public PlotModel BuildRankingPlot(T1 result, Language language, T2 resultInput)
    {
        // The base model already carries the legend placed below the chart.
        var plotModel = CreateBasePlotModel();

        // Stays null when there are no step results, so _createAxis adds only the amount axis and
        // FillBarSeries receives null.
        List<List<T0>> resultListGroupByCanton = null;
        // Remains 0 for an empty result, which gives the amount axis a range of 0 to 0.
        var maxValueAmount = 0.0;
        List<Axis> axis;

        if (result.StepResults.Any())
        {
            resultListGroupByCanton = result.StepResults.GroupByCantonAndOrderByCapitalTotalTax();
            // Example: a largest TotalTax of 20000 yields an axis maximum of 22000, leaving room
            // past the longest bar.
            maxValueAmount = _resolveMaxValueAmount((double) result.StepResults.Max(r => r.TotalTax));
        }

        var culture = LanguageUtils.GetCulture(language);

        // The category axis is added before the amount axis when it exists.
        axis = _createAxis(resultListGroupByCanton, culture, maxValueAmount);

        plotModel.Axes.AddRange(axis);

        FillBarSeries(resultListGroupByCanton, culture, plotModel, resultInput);

        plotModel.TransposeBarSeries();

        return plotModel;
    }

    /// <summary>
    /// Creates a map.
    /// </summary>
    /// <param name="cantons">The subset of cantons which to display on the map
    /// it is mandatory at the moment and displays exact the specified cantons in this subset but to whole switzerland 
    /// e.g. in the coverage of canton zug it is display the whole switzerland but with the exact coloring of the specified cantons. Upon the tax value
    /// </param>
    /// <param name="bfst">The canton, from which you want to se the details</param>
    /// <param name="result">The result.</param>
    /// <param name="language">The language.</param>
    /// <param name="isUsingNonETRWInc">The UsingWerker.</param>
    public string BuildMapSvg(
        ICollection<CantonType> cantons,
        int bfst,
        T1 result,
        Language language,
        int taxType,
        bool isUsingNonETRWInc)
    {
        var culture = LanguageUtils.GetCulture(language);

        var map = SwissMapPlotController.Instance.BuildMapDataStructure(taxType, culture);
        // The tuple's first, second and fourth items feed the colour gradient. The fourth and
        // third items, rounded to whole numbers, label the legend.
        var minMaxDeltaTaxValue = RankingHelper.GetMinMaxDeltaTaxValue(result.StepResults, bfst, null);

        SwissMapPlotController.Instance.SetColorPalette(isUsingNonETRWInc);

        // The palette is set on the line above so the gradients and the legend colours read below
        // come from it.
        SwissMapPlotController.Instance.SetMapColorGradients(map, 
                                                            new HashSet<IMapFeature>(),
                                                            minMaxDeltaTaxValue.Item1,
                                                            minMaxDeltaTaxValue.Item2,
                                                            minMaxDeltaTaxValue.Item4,
                                                            bfst, result.StepResults.Select(r => Tuple.Create(r.Bfs, r.TotalTax)).ToList());

        // Renders at 800 by 500. The lambda limits the drawn boundary to the requested cantons and
        // runs only when the helper calls it.
        return SvgHelper.CreateSvgFromMapWithLegend(map, 800, 500, Math.Round(minMaxDeltaTaxValue.Item4),Math.Round(minMaxDeltaTaxValue.Item3),
                                                    SwissMapPlotController.Instance.MapLessTaxColor,
                                                    SwissMapPlotController.Instance.MapMoreTaxColor,
                                                    SwissMapPlotController.Instance.MapNeutralTaxColor,
                                                    (bigMap) => SwissMapPlotController.Instance.GetBoundaryForCantons(bigMap, cantons));
    }

    /// <summary>
    /// Fills the bar series.
    /// </summary>
    /// <param name="rankingResults">The ranking results.</param>
    /// <param name="culture">The culture.</param>
    /// <param name="plotModel">The plot model.</param>
    private void FillBarSeries(IEnumerable<List<T0>> rankingResults, CultureInfo culture, PlotModel plotModel, T2 resultInput)
    {
        // Each returned element stands for one step, and its Index becomes the StackGroup, so bars
        // of the same step stack onto one another.
        var plotBarSeriesForEachStep = CreateBarSeries(rankingResults, culture, plotModel, resultInput);
        // Only the first step's series get titles, so the legend lists each tax type once instead
        // of once per step.
        var title = true;

        foreach (var rankingPlotBarSeries in plotBarSeriesForEachStep)
        {
            var series = new Collection<OxyPlot.Series.Series>();

            // Tax-type series sharing an Index are merged into a single BarSeries. Inside a group,
            // FillColor and Title are overwritten on each pass, so the last series in the group
            // decides them.
            var groupedLists = rankingPlotBarSeries.RankingPlotTaxTypeSeries.GroupBy(item => item.Index, (i, items) => new { i, items }).Select(elem => elem.items.ToList());

            foreach (var listTaxTypeSeries in groupedLists.ToList())
            {
                var barSeries = CreateStackedBarSeries(rankingPlotBarSeries.Index.ToString(CultureInfo.InvariantCulture));

                series.Add(barSeries);
                
                foreach (var taxTypeSeries in listTaxTypeSeries)
                {
                    foreach (var barItem in taxTypeSeries.RankingPlotBarItems)
                    {
                        // A BarItem built from a value alone takes its category from its position
                        // in Items, so the items must follow the order of the category labels.
                        barSeries.Items.Add(new BarItem((double) barItem.Value));
                    }

                    barSeries.FillColor = taxTypeSeries.Color;
                    if (title) barSeries.Title = taxTypeSeries.Title;
                }
            }
            // Cleared only after every tax type of the first step has been processed.
            title = false;

            plotModel.Series.AddRange(series);
        }
    }

    private static double _resolveMaxValueAmount(double maxTax)
    {
        // Adds 10% headroom: 1000 becomes 1100.
        return maxTax * 1.1;
    }

    private static void _addLegendToPlotModel([NotNull] PlotModel plotModel)
    {
        // Drawn outside the plot area at the bottom centre, with entries in one horizontal row.
        var legend = new Legend
        {
            LegendPlacement = LegendPlacement.Outside,
            LegendPosition = LegendPosition.BottomCenter,
            LegendOrientation = LegendOrientation.Horizontal,
            LegendFont = "Tahoma",
            LegendFontSize = 10
        };

        plotModel.Legends.Add(legend);
    }

    private static PlotModel CreateBasePlotModel()
    {
        var plotModel = new PlotModel();
        _addLegendToPlotModel(plotModel);
        return plotModel;
    }

    private List<Axis> _createAxis(List<List<T0>> resultListGroupByCanton, CultureInfo culture, double maxValueAmount)
    {
        var result = new List<Axis>();

        Axis linearAxis = _createLinearAxis(culture, maxValueAmount);

        Axis categoryAxis = null;

        if (resultListGroupByCanton != null)
            categoryAxis = _createCategoryAxis(resultListGroupByCanton, culture);

        if (categoryAxis != null)
        {
            result.Add(categoryAxis);
        }
        if (linearAxis != null)
        {
            result.Add(linearAxis);
        }
        return result;
    }

    private static Axis _createLinearAxis(CultureInfo culture, double maxValueAmount)
    {
        // Placed at the bottom so the bars run horizontally. Its key is what
        // CreateStackedBarSeries binds the series to.
        var linearAxis = new LinearAxis
        {
            Key = "AxisYAmount",
            Position = AxisPosition.Bottom,
            Title = Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.RankingPlotYAxisTaxes), culture),
            Minimum = 0,
            Maximum = maxValueAmount,
            StringFormat = Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.ProgressionPlotStringFormatThousands), culture),
            IsZoomEnabled = false,
            IsPanEnabled = false,
            MajorGridlineStyle = LineStyle.Solid
        };

        return _axisConfiguration(linearAxis);
    }

    /// <summary>
    /// Adds one label per canton group, in the order of the groups, matching the bar positions.
    /// </summary>
    private Axis _createCategoryAxis(List<List<T0>> result, CultureInfo culture)
    {
        var categoryAxis = new CategoryAxis
                           {
                               Key = "AxisXCategory",
                               Position = AxisPosition.Left,
                               IsAxisVisible = true,
                               Title = Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.RankingXAxisLabel), culture),
                               Angle = 270,
                               AxisTickToLabelDistance = 20,
                               StringFormat = Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.ProgressionPlotStringFormatThousands), culture),
                               IsZoomEnabled = false,
                               IsPanEnabled = false,
                               MajorGridlineStyle = LineStyle.None,
                           };

        foreach (var t in result)
        {
            // Uses the canton of each group's first row. An empty group would make First throw.
            categoryAxis.Labels.Add(t.First().CantonType.ToString());
        }

        categoryAxis.StartPosition = 0;
        // Example: 3 cantons give a range from -0.5 to 2.5, which centres categories 0, 1 and 2
        // with half a category of margin at each end.
        categoryAxis.Maximum = result.Count - 0.5;
        categoryAxis.Minimum = -0.5;
        categoryAxis.EndPosition = 1;

        
        return _axisConfiguration(categoryAxis);
    }

    /// <summary>
    /// Gives both axes the same font, size and title spacing, and returns the same instance for
    /// chaining.
    /// </summary>
    private static Axis _axisConfiguration(Axis axis)
    {
        axis.Font = "Tahoma";
        axis.FontSize = 10;
        axis.AxisTitleDistance = 20;

        return axis;
    }
    
    /// <summary>
    /// XAxisKey and YAxisKey must match the keys set in _createLinearAxis and _createCategoryAxis.
    /// Series with an equal stackGroup stack together.
    /// </summary>
    protected static BarSeries CreateStackedBarSeries(string stackGroup)
    {
        return new BarSeries
               {
                   XAxisKey = "AxisYAmount",
                   YAxisKey = "AxisXCategory",
                   IsStacked = true,
                   StackGroup = stackGroup,
                   StrokeColor = OxyColors.White,
                   StrokeThickness = 0.5,
               };
    }

    /// <summary>
    /// Implemented by subclasses. Each element needs an Index plus tax-type series carrying Index,
    /// Color, Title and RankingPlotBarItems, which FillBarSeries reads.
    /// </summary>
    protected abstract Collection<RankingPlotBarSeries> CreateBarSeries(IEnumerable<List<T0>> rankingResults, CultureInfo culture, PlotModel plotModel, T2 resultInput);
}
