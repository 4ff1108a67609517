/*
 * Builds an OxyPlot model that compares return-on-investment variants as stacked bars, one
 * category per variant. BuildPlotModel creates the model with its legend, adds a category axis and
 * an amount axis, and then hands both to AddBarItemSeriesInvestmentPerson, which fills six stacked
 * series from the variant results. The series and axes are linked only by the string keys
 * "AxisYAmount" and "AxisXCategory", so those keys must stay identical in CreateStackedBarSeries,
 * CreateLinearAxisAmount and CreateCategoryAxisX. TransposeBarSeries runs last, on the finished
 * model.
 */
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting.Graphics;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;
using SelneRel.TaxCalculation.ReportingRessources.Properties;

internal class RoiPlotBuilder
{
    /// <summary>
    /// Adds one item to each of six series and one axis label per variant, so index i of every
    /// series and of categoryAxis.Labels refers to the same variant. Stack group "1" stacks both
    /// persons' investments into one bar, and group "2" stacks both persons' capital and
    /// reinvestment capital into a second bar. Stacking order follows the order in which the series
    /// are added to the plot further down. An empty dictionary leaves all six series and the label
    /// list empty.
    /// </summary>
    private void AddBarItemSeriesInvestmentPerson(Dictionary<Providence3ARoiVariant, Providence3ARoiVariantResult> providence3ARoiPlotterRoiResults, PlotModel plot, CategoryAxis categoryAxis, CultureInfo culture, GeneralReportParameters generalReportParameters)
    {
        var barChartSeriesCollection = new Collection<Series>();
        // Colours come from the graphic styles of a container that holds only the general
        // parameters. Any colour the style leaves null falls back to the fixed RGB value given
        // with it.
        var graphicStyleColorPalette = GraphicStyleColorsReader.GetColorsFromGraphicStyles(new ReportParameterContainer { GeneralParameters = generalReportParameters });
        var barChartSeriesPerson1Investment =
            CreateStackedBarSeries(
                "1",
                graphicStyleColorPalette.PersonLeadingInvestment ?? OxyColor.FromRgb(0, 94, 35)); // 5E 23

        var barChartSeriesPerson2Investment =
            CreateStackedBarSeries(
                "1",
                graphicStyleColorPalette.PersonSecondInvestment ?? OxyColor.FromRgb(0, 144, 54)); // 90 36

        var barChartSeriesPerson1Capital =
            CreateStackedBarSeries(
                "2",
                graphicStyleColorPalette.PersonLeadingCapital ?? OxyColor.FromRgb(252, 234, 13));

        var barChartSeriesPerson2Capital =
            CreateStackedBarSeries(
                    "2",
                    graphicStyleColorPalette.PersonSecondCapital ?? OxyColor.FromRgb(253, 210, 121)); // FD D2 79

        var barChartSeriesPersonLeadingReinvestmentCapital =
            CreateStackedBarSeries(
                "2",
                graphicStyleColorPalette.PersonLeadingReinvestmentCapital ?? OxyColor.FromRgb(177, 202, 52));

        var barChartSeriesPerson2ReinvestmentCapital =
            CreateStackedBarSeries(
                    "2",
                    graphicStyleColorPalette.PersonSecondReinvestmentCapital ?? OxyColor.FromRgb(218, 230, 176));

        foreach (var roiVariantResult in providence3ARoiPlotterRoiResults.Values)
        {
            // Values and keys are paired by Id rather than by enumeration position. Single throws
            // if no key, or more than one key, has the result's Id.
            var variant = providence3ARoiPlotterRoiResults.Keys.Single(v => v.Id == roiVariantResult.Id);
            // Exactly one leading tax payer is required, otherwise Single throws. The second
            // person is optional: SingleOrDefault yields null when there is none, but still throws
            // if several non-leading payers exist.
            var taxPayerRessult1 = roiVariantResult.TaxPayerResults.Single(tp => tp.IsLeading);
            var taxPayerRessult2 = roiVariantResult.TaxPayerResults.SingleOrDefault(tp => !tp.IsLeading);

            // Sums over all contracts of the leading person, counting a missing value as 0, and
            // converts the total to double for OxyPlot. For example, contracts with 1000, null and
            // 500 give a 1500 bar segment.
            var barChartItemPerson1ContractNetInvestment = (double)taxPayerRessult1.ContractResults.Sum(cr => cr.TotalNetInvestment.GetValueOrDefault());
            barChartSeriesPerson1Investment.Items.Add(new BarItem(barChartItemPerson1ContractNetInvestment));
            // When there is no second person, a 0 item is still added so this series keeps one
            // item per category and stays aligned with the others.
            var barChartItemPerson2ContractNetInvestment = (double)(taxPayerRessult2?.ContractResults.Sum(cr => cr.TotalNetInvestment.GetValueOrDefault()) ?? 0);
            barChartSeriesPerson2Investment.Items.Add(new BarItem(barChartItemPerson2ContractNetInvestment));

            var barChartItemPerson1ContractNetCapital = (double)taxPayerRessult1.ContractResults.Sum(cr => cr.NetCapital.GetValueOrDefault());
            barChartSeriesPerson1Capital.Items.Add(new BarItem(barChartItemPerson1ContractNetCapital));
            var barChartItemPerson2ContractNetCapital = (double)(taxPayerRessult2?.ContractResults.Sum(cr => cr.NetCapital.GetValueOrDefault()) ?? 0);
            barChartSeriesPerson2Capital.Items.Add(new BarItem(barChartItemPerson2ContractNetCapital));

            var barChartItemPersonLeadingReinvestmentCapital = (double)taxPayerRessult1.ContractResults.Sum(cr => cr.ReinvestmentCapital.GetValueOrDefault());
            barChartSeriesPersonLeadingReinvestmentCapital.Items.Add(new BarItem(barChartItemPersonLeadingReinvestmentCapital));
            var barChartItemPerson2ReinvestmentCapital = (double)(taxPayerRessult2?.ContractResults.Sum(cr => cr.ReinvestmentCapital.GetValueOrDefault()) ?? 0);
            barChartSeriesPerson2ReinvestmentCapital.Items.Add(new BarItem(barChartItemPerson2ReinvestmentCapital));

            // The label is added in the same iteration as the items, which keeps category index
            // and item index in step.
            categoryAxis.Labels.Add(variant.Description);
        }

        barChartSeriesCollection.Add(barChartSeriesPerson1Investment);
        barChartSeriesCollection.Add(barChartSeriesPerson2Investment);
        barChartSeriesCollection.Add(barChartSeriesPerson1Capital);
        barChartSeriesCollection.Add(barChartSeriesPerson2Capital);
        barChartSeriesCollection.Add(barChartSeriesPersonLeadingReinvestmentCapital);
        barChartSeriesCollection.Add(barChartSeriesPerson2ReinvestmentCapital);

        // The addition order here fixes the stacking order within each group. The investment
        // series are added first, then capital, then reinvestment.
        plot.Series.AddRange(barChartSeriesCollection);

        // Titles are looked up in ReportStrings for the requested culture. They are set after the
        // series are already in the plot, which still works because the title is read when the
        // model is rendered.
        barChartSeriesPerson1Investment.Title =
            ReportStrings.ResourceManager.GetString(PropertyHelper<ReportStrings>.GetPropertyName(() => ReportStrings.ROIGraphicLegendInvestmentPersonLeading), culture);
        barChartSeriesPerson2Investment.Title =
            ReportStrings.ResourceManager.GetString(PropertyHelper<ReportStrings>.GetPropertyName(() => ReportStrings.ROIGraphicLegendInvestmentPersonSecond), culture);

        barChartSeriesPerson1Capital.Title =
            ReportStrings.ResourceManager.GetString(PropertyHelper<ReportStrings>.GetPropertyName(() => ReportStrings.ROIGraphicLegendCapitalPersonLeading), culture);
        barChartSeriesPerson2Capital.Title =
            ReportStrings.ResourceManager.GetString(PropertyHelper<ReportStrings>.GetPropertyName(() => ReportStrings.ROIGraphicLegendCapitalPersonSecond), culture);

        barChartSeriesPersonLeadingReinvestmentCapital.Title =
            ReportStrings.ResourceManager.GetString(PropertyHelper<ReportStrings>.GetPropertyName(() => ReportStrings.ROIGraphicLegendReinvestmentPersonLeading), culture);
        barChartSeriesPerson2ReinvestmentCapital.Title =
            ReportStrings.ResourceManager.GetString(PropertyHelper<ReportStrings>.GetPropertyName(() => ReportStrings.ROIGraphicLegendReinvestmentPersonSecond), culture);
    }

    /// <summary>
    /// Binds the series to the amount axis and the category axis by key. Series that share a
    /// stackGroup are stacked into the same bar. The thin white stroke separates adjacent segments.
    /// </summary>
    protected static BarSeries CreateStackedBarSeries(string stackGroup, OxyColor color)
    {
        var barSeriesPerson1 =
            new BarSeries
                {
                    XAxisKey = "AxisYAmount",
                    YAxisKey = "AxisXCategory",
                    IsStacked = true,
                    StackGroup = stackGroup,
                    StrokeColor = OxyColors.White,
                    StrokeThickness = 0.5,
                    FillColor = color
                };
        return barSeriesPerson1;
    }

    /// <summary>
    /// The amount axis starts at 0 and has panning and zooming turned off. Its upper end is fixed
    /// only when maximum is given; otherwise OxyPlot scales it to the data. The title and the
    /// thousands number format are read from Resources in the given culture.
    /// </summary>
    private static LinearAxis CreateLinearAxisAmount(CultureInfo culture, double? maximum = null)
    {
        var linearAxisPrepayment =
            new LinearAxis
                {
                    Key = "AxisYAmount",
                    Position = AxisPosition.Bottom,
                    IsAxisVisible = true,
                    Title = Resources.ResourceManager.GetString(
                        PropertyHelper<Resources>.GetPropertyName(() => Resources.ROIPlotYAxisAmount),
                        culture),
                    Angle = 0,
                    Font = "Tahoma",
                    StringFormat = Resources.ResourceManager.GetString(
                        PropertyHelper<Resources>.GetPropertyName(() => Resources.ProgressionPlotStringFormatThousands),
                        culture),
                    IsPanEnabled = false,
                    FontSize = 10,
                    IsZoomEnabled = false,
                    MajorGridlineStyle = LineStyle.Solid,
                    AxisTitleDistance = 20,
                    Minimum = 0,
                    AxisTickToLabelDistance = 0
                };

        // BuildPlotModel passes no maximum, so this branch is taken only by callers that supply
        // one.
        if (maximum != null)
        {
            linearAxisPrepayment.Maximum = maximum.Value;
        }

        return linearAxisPrepayment;
    }

    /// <summary>
    /// Its key must equal the YAxisKey set in CreateStackedBarSeries, and its labels are filled
    /// later by AddBarItemSeriesInvestmentPerson, one per variant.
    /// </summary>
    private CategoryAxis CreateCategoryAxisX()
    {
        var categoryAxisVariant = new CategoryAxis
                                      {
                                          Key = "AxisXCategory",
                                          Position = AxisPosition.Left
                                      };
        return categoryAxisVariant;
    }

    /// <summary>
    /// Places a single vertical legend outside the plot area, at the left bottom, which lists the
    /// titled series.
    /// </summary>
    private PlotModel CreatePlotModel()
    {
        var plot = new PlotModel();

        var legend1 =
            new Legend
                {
                    LegendPlacement = LegendPlacement.Outside,
                    LegendPosition = LegendPosition.LeftBottom,
                    LegendOrientation = LegendOrientation.Vertical,
                    LegendFont = "Tahoma",
                    LegendFontSize = 10,
                    LegendLineSpacing = 8,
                    LegendMargin = 60
                };
        plot.Legends.Add(legend1);
        return plot;
    }

    /// <summary>
    /// The language is turned into a CultureInfo once and used for all axis titles, number formats
    /// and legend texts.
    /// </summary>
    public PlotModel BuildPlotModel(Dictionary<Providence3ARoiVariant, Providence3ARoiVariantResult> providence3ARoiPlotterRoiResults, Language language, GeneralReportParameters generalReportParameters)
    {
        var plot = CreatePlotModel();
        var culture = LanguageUtils.GetCulture(language);
        var categoryAxis = CreateCategoryAxisX();
        // Both axes are added before the series are built, so the series keys can refer to axes
        // that already exist.
        plot.Axes.Add(categoryAxis);
        var linearAxisAmount = CreateLinearAxisAmount(culture);
        plot.Axes.Add(linearAxisAmount);

        this.AddBarItemSeriesInvestmentPerson(providence3ARoiPlotterRoiResults, plot, categoryAxis, culture, generalReportParameters);

        // Applied after all axes and series are present, so it operates on the complete model.
        plot.TransposeBarSeries();

        return plot;
    }
}
