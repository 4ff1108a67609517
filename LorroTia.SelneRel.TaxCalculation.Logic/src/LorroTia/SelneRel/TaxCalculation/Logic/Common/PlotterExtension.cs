/*
 * Swaps the sides of a bar chart's axes in place. TransposeBarSeries first updates the model so
 * that series and annotations have their axes resolved. It then moves each axis used by a bar
 * series to the other side of the plot. Last, it records the current axis binding of annotations
 * and bar series as keys, naming unkeyed axes "AxisXCategory" or "AxisYAmount". The same model
 * instance is returned, so the call can be chained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OxyPlot;
using OxyPlot.Annotations;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Common
{
    /// <summary>
    /// Static extension Class to extend the plotter functions
    /// </summary>
    public static class PlotterExtension
    {
        /// <summary>
        /// Transposes the axis of a bar series.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <returns>The transposed <see cref="PlotModel"/></returns>
        public static PlotModel TransposeBarSeries(this PlotModel model)
        {
            ((IPlotModel)model).Update(false);

            // This is a lazy query, re-run against model.Series by each Any call and by the last
            // loop. The Update call above fills in each series' XAxis and YAxis, which the
            // key-recording loops below read.
            var barSeries = model.Series.OfType<BarSeries>();
            var transposedAxes = new List<Axis>();

            foreach (var axis in model.Axes)
            {
                // An axis is moved when its key equals either key of any bar series. Because keys
                // are compared with ==, an axis without a key also matches a bar series without
                // one.
                if (!barSeries.Any(x => x.YAxisKey == axis.Key)
                    && !barSeries.Any(x => x.XAxisKey == axis.Key))
                {
                    continue;
                }

                transposedAxes.Add(axis);
            }

            foreach (var axis in transposedAxes)
            {
                // Vertical axes go to the bottom and horizontal axes to the left. For example,
                // categories at Bottom and amounts at Left end up as categories at Left and
                // amounts at Bottom.
                switch (axis.Position)
                {
                    case AxisPosition.Left:
                        axis.Position = AxisPosition.Bottom;
                        break;
                    case AxisPosition.Right:
                        axis.Position = AxisPosition.Bottom;
                        break;
                    case AxisPosition.Top:
                        axis.Position = AxisPosition.Left;
                        break;
                    case AxisPosition.Bottom:
                        axis.Position = AxisPosition.Left;
                        break;
                    case AxisPosition.None:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            foreach (var annotation in model.Annotations)
            {
                // An annotation bound to a resolved axis but without a key gets that axis's key
                // written down, after the axis is named if it had no key. This lets the next
                // update find the same axis by key after the positions have changed.
                if (annotation.XAxis != null)
                {
                    if (annotation.XAxisKey == null)
                    {
                        if (annotation.XAxis.Key == null)
                        {
                            annotation.XAxis.Key = "AxisXCategory";
                        }

                        annotation.XAxisKey = annotation.XAxis.Key;
                    }
                }

                if (annotation.YAxis != null)
                {
                    if (annotation.YAxisKey == null)
                    {
                        if (annotation.YAxis.Key == null)
                        {
                            annotation.YAxis.Key = "AxisYAmount";
                        }

                        annotation.YAxisKey = annotation.YAxis.Key;
                    }
                }
            }

            foreach (var series in barSeries)
            {
                if (series.XAxisKey == null)
                {
                    // With no resolved axis, only the key is set, so on the next update the series
                    // looks for an axis with this name.
                    if (series.XAxis == null)
                    {
                        series.XAxisKey = "AxisXCategory";
                    }
                    else
                    {
                        if (series.XAxis.Key == null)
                        {
                            series.XAxis.Key = "AxisXCategory";
                        }

                        series.XAxisKey = series.XAxis.Key;
                    }
                }

                if (series.YAxisKey == null)
                {
                    if (series.YAxis == null)
                    {
                        series.YAxisKey = "AxisYAmount";
                    }
                    else
                    {
                        if (series.YAxis.Key == null)
                        {
                            series.YAxis.Key = "AxisYAmount";
                        }

                        series.YAxisKey = series.YAxis.Key;
                    }
                }
            }

            return model;
        }
    }
}
