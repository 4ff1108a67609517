/*
 * Builds an OxyPlot chart of dated values for a ranking map tooltip, with a year-labelled time
 * axis at the bottom, a value axis at the left and one light-blue line with circular markers.
 * CreatePlotModel returns null for an empty collection. Otherwise it calls GetPlotRangeAndInterval
 * to choose rounded axis bounds and a major step, and it binds the line series to the Date and
 * Value properties of the items.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel
{
    public abstract class RankingMapToolTipTaxHistoryGraphViewModel<TRankingParameter, TRankingResult, TRowResult>
        : RankingMapToolTipViewModel<TRankingParameter, TRankingResult, TRowResult>
        where TRankingParameter : RankingParameter
        where TRankingResult : RankingResult<TRowResult>
        where TRowResult : RankingRowResult
    {
        protected PlotModel CreatePlotModel(Collection<DateValue> data)
        {
            // Empty data yields null instead of a model, so GetPlotRangeAndInterval is never
            // called without values.
            if (data.Any())
            {
                PlotRangeAndInterval plotRangeAndInterval = GetPlotRangeAndInterval(data);

                var plotModel = new PlotModel();

                plotModel.Axes.Add(new DateTimeAxis
                {
                    IntervalLength = 1,
                    StringFormat = "yy",
                    Position = AxisPosition.Bottom
                });

                plotModel.Axes.Add(new LinearAxis
                {
                    Maximum = plotRangeAndInterval.Maximum,
                    Minimum = plotRangeAndInterval.Minimum,
                    MajorStep = plotRangeAndInterval.IntervalStep,
                    Position = AxisPosition.Left,
                });
                
                var series = new LineSeries
                {
                    MarkerStrokeThickness = 3,
                    MarkerSize = 4,
                    ItemsSource = data,
                    DataFieldX = PropertyHelper<DateValue>.GetPropertyName(p => p.Date),
                    DataFieldY = PropertyHelper<DateValue>.GetPropertyName(p => p.Value),
                    Color = OxyColors.LightBlue,
                    MarkerFill = OxyColors.LightSkyBlue,
                    MarkerType = MarkerType.Circle
                };
                
                plotModel.Series.Add(series);

                return plotModel;
            }
            return null;
        }

        /// <summary>
        /// Scales the value span to a power of ten, halves that scale when the scaled span is below
        /// 5, then widens both bounds by one step. For values 1234 to 1567 the span is 333, and the
        /// divisor grows to 10, 100 and 1000 until 333/1000 = 0.333 is no longer above 1. Because
        /// 0.333 is below 5, the divisor becomes 500. Minimum is trunc(2.468)*500-500 = 500,
        /// maximum is trunc(3.134)*500+500 = 2000, and the step is trunc(1500/2/500)*500 = 500.
        /// </summary>
        private PlotRangeAndInterval GetPlotRangeAndInterval(Collection<DateValue> data)
        {
            decimal minimum = (decimal) data.Min(item => item.Value);
            decimal maximum = (decimal) data.Max(item => item.Value);
            decimal interval = maximum - minimum;
            bool isBigInterval = interval >= 1;

            decimal divisor = 1;
            decimal intervalDivisor = interval / divisor;
            int iterationCount = 0;

            // When all values are equal the loop is skipped and intervalDivisor stays 0, so the
            // divisor is halved to 0.5: a constant 100 gives bounds 99.5 and 100.5 with step 0.5.
            if (Math.Abs(interval) > 0)
            {
                // Spans of at least 1 shrink by factors of ten until the scaled span is at most 1,
                // and smaller spans grow until it reaches 1; the iteration cap bounds the loop in
                // either direction.
                while ((isBigInterval ? intervalDivisor > 1 : intervalDivisor < 1) && iterationCount < 1000)
                {
                    divisor = isBigInterval ? divisor*10 : divisor/10;
                    intervalDivisor = interval/divisor;
                    iterationCount++;
                }
            }

            if (intervalDivisor < 5)
            {
                divisor /= 2;
            }

            minimum /= divisor;
            minimum = Math.Truncate(minimum);
            minimum = (minimum*divisor) - divisor;

            maximum /= divisor;
            maximum = Math.Truncate(maximum);
            maximum = (maximum*divisor) + divisor;
            
            decimal intervalRange = (maximum - minimum)/2;
            intervalRange /= divisor;
            intervalRange = Math.Truncate(intervalRange);
            intervalRange *= divisor;
            
            return new PlotRangeAndInterval((double) minimum, (double) maximum, (double) intervalRange);
        }

        #region Nested types

        /// <summary>
        /// Immutable holder for the computed axis bounds and the major step.
        /// </summary>
        private class PlotRangeAndInterval
        {
            public PlotRangeAndInterval(double minimum, double maximum, double intervalStep)
            {
                Minimum = minimum;
                Maximum = maximum;
                IntervalStep = intervalStep;
            }

            public double Minimum { get; private set; }

            public double Maximum { get; private set; }

            public double IntervalStep { get; private set; }
        }

        #endregion
    }
}
