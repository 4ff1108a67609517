/*
 * Builds a localized OxyPlot bar-and-line chart from a tax progression result. One stacked bar is
 * drawn per table row, with one segment for each tax level that is included. Average and marginal
 * tax rates are drawn as lines on their own pair of axes. CreatePlotModel adds the axes first,
 * then the series, then calls TransposeBarSeries and adds the legend. Series find their axes only
 * by string keys ("AxisYAmount", "AxisXCategory", "AxisXLinear", "AxisYTaxRate"), so any key
 * renamed on an axis must also be renamed in every series that uses it. Derived classes supply
 * titles and can override any step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.Extensions;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Legends;
using OxyPlot.Series;

abstract class ProgressionPlotBuilder
{
    /// <summary>
    /// Derived builders supply these localized texts; GetCategoryAxisTitle gives the title of the
    /// category axis when the axes are built.
    /// </summary>
    protected abstract string GetReportTitle(ProgressionResult result, CultureInfo culture);
    protected abstract string GetCategoryAxisTitle(ProgressionResult result, CultureInfo culture);

    /// <summary>
    /// Erstellt ein Balkendiagramm entsprechend den Ergebnissen.
    /// </summary>
    /// <param name="result">Die Ergebnisse</param>
    /// <param name="language">Die Sprache.</param>
    /// <param name="colorPalette">Legt die Farbpalette des Graphen fest. Wird <c>null</c> angegeben, so werden die Standard Farben verwendet</param>
    public PlotModel CreatePlotModel(ProgressionResult result, Language language, ProgressionColorPalette colorPalette = null)
    {
        var verticalProgressionPlot = new PlotModel();

        // The culture comes from the requested language and is used to look up every resource
        // title and format string below.
        var culture = LanguageUtils.GetCulture(language);

        // Axes go in before the series, because the series refer to them by key.
        CollectionExtensions.AddRange(verticalProgressionPlot.Axes, GetVerticalPlotAxis(result, culture));
        var series = CreateSeries(result, culture, colorPalette);
        CollectionExtensions.AddRange(verticalProgressionPlot.Series, series);
        // TransposeBarSeries runs after the axes and series are all in the model, so it sees the
        // complete chart before the legend is added.
        verticalProgressionPlot.TransposeBarSeries();
        AddLegend(verticalProgressionPlot);

        return verticalProgressionPlot;

    }

    protected virtual void AddLegend(PlotModel plotModel)
    {
        var legend = new Legend
        {
            LegendFont = "Tahoma",
            LegendFontSize = 10.0,
            LegendPlacement = LegendPlacement.Outside,
            LegendPosition = LegendPosition.BottomCenter,
            LegendOrientation = LegendOrientation.Horizontal
        };
        plotModel.Legends.Add(legend);
    }

    /// <summary>
    /// Builds the axes in this order: category, amount, then the rate axis and the hidden linear
    /// axis when at least one rate is included. A factory that returns null leaves its axis out.
    /// </summary>
    protected virtual IList<Axis> GetVerticalPlotAxis(ProgressionResult result, CultureInfo culture)
    {
        var axes = new List<Axis>();

        var verticalPlotXAxisCategory = CreateCategoryAxis(result, culture);
        if (verticalPlotXAxisCategory != null)
        {
            axes.Add(verticalPlotXAxisCategory);
        }

        var verticalPlotYAxisAmount = CreateAmountAxis(result, culture);
        if (verticalPlotYAxisAmount != null)
        {
            axes.Add(verticalPlotYAxisAmount);
        }

        // The rate axis and the linear x axis are only needed by the rate line series, and
        // CreateTaxLineSeries creates those series under the same two flags. If either flag is
        // set, both axes are added.
        var noTaxRatesIncluded = result.IncludedTaxesType.HasFlag(IncludedTaxesType.AverageTaxRate) is false
            && result.IncludedTaxesType.HasFlag(IncludedTaxesType.MarginalTaxRate) is false;
        if (noTaxRatesIncluded is false)
        {
            var verticalPlotYAxisRate = CreateTaxRateAxis(result, culture);
            if (verticalPlotYAxisRate != null)
            {
                axes.Add(verticalPlotYAxisRate);
            }

            var verticalPlotXAxisLinear = CreateLinearXAxis(result, culture);
            if (verticalPlotXAxisLinear != null)
            {
                axes.Add(verticalPlotXAxisLinear);
            }
        }

        return axes;
    }

    /// <summary>
    /// The axis sits on the right and starts at 0. Its values are formatted with the localized
    /// percent format string.
    /// </summary>
    protected virtual Axis CreateTaxRateAxis(ProgressionResult result, CultureInfo culture)
    { // The dummy axis to list marginal-/average-tax
        var axis = new LinearAxis()
        {
            Key = "AxisYTaxRate",
            Position = AxisPosition.Right,
            IsAxisVisible = true,
            Title = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotYAxisTaxRate), culture),
            Angle = 0.0,
            Minimum = 0,
            StringFormat = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotStringFormatPercent), culture),
            IsZoomEnabled = false,
            IsPanEnabled = false,
            MajorGridlineStyle = LineStyle.None
        };

        return ApplyVerticalPlotAxisStyling(axis);
    }

    /// <summary>
    /// The amount axis holds the tax amounts of the stacked bars, which bind to it through
    /// XAxisKey. Solid major gridlines are drawn on this axis only.
    /// </summary>
    protected virtual Axis CreateAmountAxis(ProgressionResult result, CultureInfo culture)
    { // The axis to list the amounts
        var axis = new LinearAxis()
        {
            Key = "AxisYAmount",
            Position = AxisPosition.Bottom,
            IsAxisVisible = true,
            Title = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotYAxisTaxes), culture),
            Angle = 0.0,
            Minimum = 0,
            StringFormat = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotStringFormatThousands), culture),
            IsZoomEnabled = false,
            IsPanEnabled = false,
            MajorGridlineStyle = LineStyle.Solid
        };

        return ApplyVerticalPlotAxisStyling(axis);
    }

    /// <summary>
    /// The hidden linear axis lets the rate lines use real taxable values as x, while the bars use
    /// category indexes. Its range is stretched so each end lines up with the centre of the first
    /// or last category.
    /// </summary>
    protected virtual Axis CreateLinearXAxis(ProgressionResult result, CultureInfo culture)
    {
        var axis = new LinearAxis()
        {
            Key = "AxisXLinear",
            Position = AxisPosition.Bottom,
            IsAxisVisible = false,
            Title = string.Empty,
            Angle = 0.0,
            AxisTickToLabelDistance = 0.0,
            StringFormat = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotStringFormatThousands), culture),
            IsZoomEnabled = false,
            IsPanEnabled = false,
            MajorGridlineStyle = LineStyle.None
        };

        if (result.ProgressionTableData.Count > 0)
        {
            // The axis range comes from the first and last rows of ProgressionTableData, even
            // though the line points come from ProgressionPlotData.
            axis.Minimum = (double)result.ProgressionTableData[0].TaxableValue;
            // The category axis spans -0.5 to Count-0.5 over the full plot, so category i is
            // centred at (i+0.5)/Count. With 5 rows, preOffset is 1/(5*2) = 0.1, and the axis runs
            // from 0.1 to 0.9. Those are the centres of categories 0 and 4.
            var preOffset = (1.0 / ((double)result.ProgressionTableData.Count * 2.0));
            axis.StartPosition = preOffset;
            axis.EndPosition = 1.0 - preOffset;
            axis.Maximum = (double)result.ProgressionTableData[result.ProgressionTableData.Count - 1].TaxableValue;
        }

        return ApplyVerticalPlotAxisStyling(axis);
    }

    /// <summary>
    /// Builds one label per table row, so bar k lines up with label k. Labels are thinned out when
    /// there are many rows.
    /// </summary>
    protected virtual Axis CreateCategoryAxis(ProgressionResult result, CultureInfo culture)
    {
        var axis = new CategoryAxis()
        {
            Key = "AxisXCategory",
            Position = AxisPosition.Left,
            IsAxisVisible = true,
            Title = GetCategoryAxisTitle(result, culture),
            Angle = 270,
        };

        // With no table rows the label distance is left at its default.
        var maximum = result.ProgressionTableData.Select(x => x.TaxableValue).DefaultIfEmpty().Max();
        // The format string is set on the axis here, and the labels are also formatted by hand in
        // the loop below.
        axis.StringFormat = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotStringFormatThousands), culture);
        // Every skipSteps-th row gets a label. For 39 rows, floor(39/40)+1 = 1, so every row is
        // labelled. For 100 rows, floor(2.5)+1 = 3, so rows 0, 3, 6 and so on are labelled.
        var skipSteps = (int)(Math.Floor(result.ProgressionTableData.Count / 40.0) + 1);
        if (result.ProgressionTableData.Count > 0)
        {
            // The distance grows with the digit count of the largest taxable value. For a maximum
            // of 250000, log10 gives 5.40; adding 1 gives 6.40, which rounds to 6, and 6*6 = 36.
            axis.AxisTickToLabelDistance = Math.Round(Math.Log10((double)maximum) + 1) * 6;
        }
        for (var index = 0; index < result.ProgressionTableData.Count; ++index)
        {
            if (index % skipSteps == 0)
            {
                axis.Labels.Add(result.ProgressionTableData[index].TaxableValue.ToString(Resources.ProgressionPlotStringFormatThousands, CultureInfo.CurrentCulture));
            }
            else
            {
                axis.Labels.Add(string.Empty);
            }
        }

        axis.StartPosition = 0;
        axis.EndPosition = 1;
        // A half-unit margin on each side keeps the first and last bars from being cut at the plot
        // edge.
        axis.Minimum = -0.5;
        axis.Maximum = result.ProgressionTableData.Count - 0.5;
        axis.MajorGridlineStyle = LineStyle.None;
        axis.IsPanEnabled = false;
        axis.IsZoomEnabled = false;

        return ApplyVerticalPlotAxisStyling(axis);
    }

    /// <summary>
    /// Sets the shared font and title spacing on the given axis and returns that same instance. A
    /// CategoryAxis is accepted because it derives from LinearAxis.
    /// </summary>
    private LinearAxis ApplyVerticalPlotAxisStyling(LinearAxis axis)
    {
        axis.Font = "Tahoma";
        axis.FontSize = 10;
        axis.AxisTitleDistance = 20;
        return axis;
    }
    /// <summary>
    /// Creates the series, which adds them to the list in the order federal, canton, municipality,
    /// parish, marginal, average. It then fills the bars from ProgressionTableData and the lines
    /// from ProgressionPlotData. A series that was not created stays null and is skipped when
    /// points are added.
    /// </summary>
    protected virtual IList<Series> CreateSeries(ProgressionResult result, CultureInfo culture, ProgressionColorPalette colorPalette)
    {
        BarSeries federalTaxesSeries = null;
        BarSeries cantonTaxesSeries = null;
        BarSeries municipalityTaxesSeries = null;
        BarSeries parishTaxesSeries = null;
        LineSeries marginalTaxRateSeries = null;
        LineSeries avarageTaxRateSeries = null;

        var series = new List<Series>();

        // The out parameters pass the created series back. They are needed again in the loops
        // below, which add one item per row.
        this.CreateVerticalPlotBarSeries(result, culture, series, colorPalette, out federalTaxesSeries, out cantonTaxesSeries, out municipalityTaxesSeries, out parishTaxesSeries);
        this.CreateTaxLineSeries(result, culture, series, colorPalette, out marginalTaxRateSeries, out avarageTaxRateSeries);

        foreach (var progressionStepResult in result.ProgressionTableData)
        {
            AddVerticalPlotPointsToBarSeries(progressionStepResult, culture, federalTaxesSeries, cantonTaxesSeries, municipalityTaxesSeries, parishTaxesSeries);
        }

        foreach (var progressionStepResult in result.ProgressionPlotData)
        {
            AddStepToLineSeries(progressionStepResult, culture, marginalTaxRateSeries, avarageTaxRateSeries);
        }

        return series;
    }

    /// <summary>
    /// Each tax level gets a series only when its flag is set in IncludedTaxesType. The order in
    /// which series are added here decides the order in which the segments are stacked within a
    /// bar.
    /// </summary>
    protected virtual void CreateVerticalPlotBarSeries(ProgressionResult result, CultureInfo culture, List<Series> series, ProgressionColorPalette colorPalette, out BarSeries federalTaxesSeries, out BarSeries cantonTaxesSeries, out BarSeries municipalityTaxesSeries, out BarSeries parishTaxesSeries)
    {
        // Each out parameter is set to null first, so it has a value even when its flag is
        // missing. The point-adding methods test that null to skip the level.
        federalTaxesSeries = null;
        if (result.IncludedTaxesType.HasFlag(IncludedTaxesType.Federal))
        {
            federalTaxesSeries = CreateFederalBarSeries(result, culture, colorPalette);
            if (federalTaxesSeries != null)
            {
                series.Add(federalTaxesSeries);
            }
        }

        cantonTaxesSeries = null;
        if (result.IncludedTaxesType.HasFlag(IncludedTaxesType.Canton))
        {
            cantonTaxesSeries = CreateCantonBarSeries(result, culture, colorPalette);
            if (cantonTaxesSeries != null)
            {
                series.Add(cantonTaxesSeries);
            }
        }

        municipalityTaxesSeries = null;
        if (result.IncludedTaxesType.HasFlag(IncludedTaxesType.Municipality))
        {
            municipalityTaxesSeries = CreateMunicipalityBarSeries(result, culture, colorPalette);
            if (municipalityTaxesSeries != null)
            {
                series.Add(municipalityTaxesSeries);
            }
        }

        parishTaxesSeries = null;
        if (result.IncludedTaxesType.HasFlag(IncludedTaxesType.Parish))
        {
            parishTaxesSeries = CreateParishBarSeries(result, culture, colorPalette);
            if (parishTaxesSeries != null)
            {
                series.Add(parishTaxesSeries);
            }
        }
    }
    /// <summary>
    /// Follows the same rule as the bar series: a rate line exists only if its flag is set and its
    /// factory returns non-null.
    /// </summary>
    protected virtual void CreateTaxLineSeries(ProgressionResult result, CultureInfo culture, List<Series> series, ProgressionColorPalette colorPalette, out LineSeries marginalTaxRateSeries, out LineSeries avarageTaxRateSeries)
    {
        marginalTaxRateSeries = null;
        if (result.IncludedTaxesType.HasFlag(IncludedTaxesType.MarginalTaxRate))
        {
            marginalTaxRateSeries = CreateMarginalRateSeries(result, culture, colorPalette);
            if (marginalTaxRateSeries != null)
            {
                series.Add(marginalTaxRateSeries);
            }
        }

        avarageTaxRateSeries = null;
        if (result.IncludedTaxesType.HasFlag(IncludedTaxesType.AverageTaxRate))
        {
            avarageTaxRateSeries = CreateAverageRateSeries(result, culture, colorPalette);
            if (avarageTaxRateSeries != null)
            {
                series.Add(avarageTaxRateSeries);
            }
        }
    }

    /// <summary>
    /// All four bar factories share the amount and category axis keys and IsStacked, so the
    /// included tax levels add up to one bar per row. A fixed default colour is replaced when a
    /// palette is given.
    /// </summary>
    protected virtual BarSeries CreateFederalBarSeries(ProgressionResult result, CultureInfo culture, ProgressionColorPalette colorPalette)
    {
        var series = new BarSeries()
        {
            Title = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotSeriesFederal), culture),
            XAxisKey = "AxisYAmount",
            YAxisKey = "AxisXCategory",
            StrokeColor = OxyColors.White,
            StrokeThickness = 0.5,
            IsStacked = true,
            BarWidth = 10,
            FillColor = OxyColors.Green
        };

        if (colorPalette != null)
        {
            series.FillColor = colorPalette.TaxFederal.ToOxyColor();
        }

        return series;
    }

    protected virtual BarSeries CreateCantonBarSeries(ProgressionResult result, CultureInfo culture, ProgressionColorPalette colorPalette)
    {
        var series = new BarSeries()
        {
            Title = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotSeriesCanton), culture),
            XAxisKey = "AxisYAmount",
            YAxisKey = "AxisXCategory",
            StrokeColor = OxyColors.White,
            StrokeThickness = 0.5,
            IsStacked = true,
            BarWidth = 10,
            FillColor = OxyColors.Blue
        };

        if (colorPalette != null)
        {
            series.FillColor = colorPalette.TaxCanton.ToOxyColor();
        }

        return series;
    }

    protected virtual BarSeries CreateMunicipalityBarSeries(ProgressionResult result, CultureInfo culture, ProgressionColorPalette colorPalette)
    {
        var series = new BarSeries()
        {
            Title = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotSeriesMunicipality), culture),
            XAxisKey = "AxisYAmount",
            YAxisKey = "AxisXCategory",
            StrokeColor = OxyColors.White,
            StrokeThickness = 0.5,
            IsStacked = true,
            BarWidth = 10,
            FillColor = OxyColors.Red
        };

        if (colorPalette != null)
        {
            series.FillColor = colorPalette.TaxMunicipality.ToOxyColor();
        }

        return series;
    }

    protected virtual BarSeries CreateParishBarSeries(ProgressionResult result, CultureInfo culture, ProgressionColorPalette colorPalette)
    {
        var series = new BarSeries()
        {
            Title = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotSeriesParish), culture),
            XAxisKey = "AxisYAmount",
            YAxisKey = "AxisXCategory",
            StrokeColor = OxyColors.White,
            StrokeThickness = 0.5,
            IsStacked = true,
            BarWidth = 10,
            FillColor = OxyColors.Gray
        };

        if (colorPalette != null)
        {
            series.FillColor = colorPalette.TaxParish.ToOxyColor();
        }

        return series;
    }

    /// <summary>
    /// The rate lines use the linear x axis and the right-hand rate axis, never the category axis.
    /// This lets their x values be taxable amounts rather than row indexes.
    /// </summary>
    protected virtual LineSeries CreateMarginalRateSeries(ProgressionResult result, CultureInfo culture, ProgressionColorPalette colorPalette)
    {
        var series = new LineSeries()
        {
            Title = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotSeriesMarginalTaxRate), culture),
            XAxisKey = "AxisXLinear",
            YAxisKey = "AxisYTaxRate",
            Color = OxyColors.Blue
        };

        if (colorPalette != null)
        {
            series.Color = colorPalette.MarginalTaxRate.ToOxyColor();
        }

        return series;
    }

    protected virtual LineSeries CreateAverageRateSeries(ProgressionResult result, CultureInfo culture, ProgressionColorPalette colorPalette)
    {
        var series = new LineSeries()
        {
            Title = Resources.ResourceManager.GetString(nameof(Resources.ProgressionPlotSeriesAverageTaxRate), culture),
            XAxisKey = "AxisXLinear",
            YAxisKey = "AxisYTaxRate",
            Color = OxyColors.Orange
        };

        if (colorPalette != null)
        {
            series.Color = colorPalette.AvarageTaxRate.ToOxyColor();
        }

        return series;
    }

    protected virtual void AddVerticalPlotPointsToBarSeries(ProgressionStepResult stepResult, CultureInfo culture, BarSeries federalTaxesSeries, BarSeries cantonTaxesSeries, BarSeries municipalityTaxesSeries, BarSeries parishTaxesSeries)
    {
        if (federalTaxesSeries != null)
        {
            this.AddToVerticalPlotFederalTaxesBarSeries(federalTaxesSeries, stepResult, culture);
        }

        if (cantonTaxesSeries != null)
        {
            this.AddCantonBarItem(cantonTaxesSeries, stepResult, culture);
        }

        if (municipalityTaxesSeries != null)
        {
            this.AddMunicipalityBarItem(municipalityTaxesSeries, stepResult, culture);
        }

        if (parishTaxesSeries != null)
        {
            this.AddToVerticalPlotParishTaxesBarSeries(parishTaxesSeries, stepResult, culture);
        }
    }
    protected virtual void AddStepToLineSeries(ProgressionStepResult stepResult, CultureInfo culture, LineSeries marginalTaxRateSeries, LineSeries avarageTaxRateSeries)
    {
        if (marginalTaxRateSeries != null)
        {
            this.AddMarginalRatePoint(marginalTaxRateSeries, stepResult, culture);
        }

        if (avarageTaxRateSeries != null)
        {
            this.AddAverageRatePoint(avarageTaxRateSeries, stepResult, culture);
        }
    }

    protected virtual void AddToVerticalPlotFederalTaxesBarSeries(BarSeries series, ProgressionStepResult stepResult, CultureInfo culture)
    {
        // A category index of -1 lets OxyPlot take the item's position in Items as its category.
        // Items must therefore be added in table-row order, one per row, to match the labels.
        series.Items.Add(new BarItem((double)stepResult.TaxFederation, -1));
    }

    protected virtual void AddCantonBarItem(BarSeries series, ProgressionStepResult stepResult, CultureInfo culture)
    {
        series.Items.Add(new BarItem((double)stepResult.TaxCanton, -1));
    }

    protected virtual void AddMunicipalityBarItem(BarSeries series, ProgressionStepResult stepResult, CultureInfo culture)
    {
        series.Items.Add(new BarItem((double)stepResult.TaxMunicipality, -1));
    }

    protected virtual void AddToVerticalPlotParishTaxesBarSeries(BarSeries series, ProgressionStepResult stepResult, CultureInfo culture)
    {
        series.Items.Add(new BarItem((double)stepResult.TaxParish, -1));
    }
    protected virtual void AddMarginalRatePoint(LineSeries series, ProgressionStepResult stepResult, CultureInfo culture)
    {
        // Each point pairs a taxable value with its marginal rate. The x value is placed on the
        // hidden linear axis.
        series.Points.Add(new DataPoint((double)stepResult.TaxableValue, (double)stepResult.MarginalTaxRate));
    }

    protected virtual void AddAverageRatePoint(LineSeries series, ProgressionStepResult stepResult, CultureInfo culture)
    {
        // The average-rate line plots TotalTaxRate against the taxable value.
        series.Points.Add(new DataPoint((double)stepResult.TaxableValue, (double)stepResult.TotalTaxRate));
    }
}
