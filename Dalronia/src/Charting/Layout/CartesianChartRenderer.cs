/*
 * Draws line and stock style series into the plot area. Each category gets an equal-width column,
 * and its points sit at the column center. Render wraps DrawStock in a saved graphics state.
 * DrawStock first calls DrawLines for the series polylines, then strokes per-point border
 * segments, one vertical high-low line per column, optional up-down bars built from the first and
 * last series, and finally the point markers, so the markers land on top. The color read in the
 * constructor is used only for the high-low lines.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
    internal class CartesianChartRenderer : SeriesRenderer
    {
        /// <summary>
        /// Color for the high-low lines, parsed from a nested child of the series element. It stays
        /// null when that child is absent, and Black is used instead.
        /// </summary>
        private ColorValue color;
        private SeriesConnector connector;
        private ColorValue Black = new ColorValue(SRgbColorSpace.Instance, new double[3]);
        private ColorValue White = new ColorValue(SRgbColorSpace.Instance, new double[] { 1d, 1d, 1d });

        public CartesianChartRenderer(List<ChartSeries> rows, PlotContext plotArea, GraphicsContext output, DocumentElement2 element, SeriesOptions options)
            : base(rows, plotArea, output, element, options)
        {
            connector = new SeriesConnector(element, options);
            DocumentElement2 lineNode = element.SelectSingleNode(new int[] { 318769627, 318772163, 620760123, 620761939 });
            if (lineNode != null)
            {
                // This is parsed through the first series' style, so a present line node requires
                // at least one series.
                color = rows[0].Style.ParseColor(lineNode);
            }
        }

        private void DrawLines()
        {
            // With a width of 300 and three columns, step is 100 and points fall at x = 50, 150
            // and 250.
            double step = plotArea.Width / columnCount;
            for (int row = 0; row < rowCount; row++)
            {
                // A series gets a connecting line only when it has an explicit line color or has
                // no markers.
                if (rows[row].LineColor != null || !rows[row].HasMarkers)
                {
                    double x = step / 2d;
                    double y = 0d;
                    // Without an explicit line color, a color varied by the row index out of
                    // rowCount is used.
                    output.SetStrokeColor(rows[row].LineColor ?? rows[0].Style.GetVariedColor(row, rowCount));
                    for (int col = 0; col < columnCount; col++)
                    {
                        // A missing value draws nothing but still advances x, so later points keep
                        // their column positions and a gap appears.
                        if (double.IsNaN(rows[row][col]))
                        {
                            x += step;
                        }
                        else
                        {
                            y = ValueAxis.ToHeight(rows[row][col]);
                            // A new subpath starts at the first column, after a missing value, or
                            // where HasPointMarker reports true. Otherwise the point is joined to
                            // the previous one.
                            if (col == 0 || rows[row].HasPointMarker(col) || double.IsNaN(rows[row][col - 1]))
                            {
                                output.MoveTo(x, y);
                            }
                            else
                            {
                                output.SetPosition(x, y);
                            }
                            x += step;
                        }
                    }
                    output.StrokePath();
                }
            }
        }

        private void DrawStock()
        {
            double step = plotArea.Width / columnCount;
            double x = step / 2d;
            // The lines go first, so everything drawn below paints over them.
            DrawLines();

            for (int row = 0; row < rowCount; row++)
            {
                for (int col = 1; col < columnCount; col++)
                {
                    // Each segment joins the previous column center, step*(col-0.5), to this one,
                    // step*(col+0.5), so it needs both values and starts at column 1.
                    if (rows[row].GetPointBorder(col) != null)
                    {
                        output.SetStrokeColor(rows[row].GetPointBorder(col));
                        if (!double.IsNaN(rows[row][col - 1]) && !double.IsNaN(rows[row][col]))
                        {
                            double y0 = ValueAxis.ToHeight(rows[row][col - 1]);
                            double y1 = ValueAxis.ToHeight(rows[row][col]);
                            output.MoveTo(step * (col - 0.5), y0);
                            output.SetPosition(step * (col + 0.5), y1);
                            output.StrokePath();
                        }
                    }
                }
            }

            output.SetStrokeColor(color ?? Black);
            for (int col = 0; col < columnCount; col++)
            {
                // Low and high stay NaN until the first present value. With values 3, 7 and 5 in a
                // column, the line runs from the height of 3 to that of 7. A column with no values
                // draws nothing.
                double low = double.NaN;
                double high = double.NaN;
                for (int row = 0; row < rowCount; row++)
                {
                    if (!double.IsNaN(rows[row][col]))
                    {
                        low = double.IsNaN(low) ? rows[row][col] : Math.Min(low, rows[row][col]);
                        high = double.IsNaN(high) ? rows[row][col] : Math.Max(high, rows[row][col]);
                    }
                }
                if (!double.IsNaN(low) && !double.IsNaN(high))
                {
                    output.MoveTo(x, ValueAxis.ToHeight(low));
                    output.SetPosition(x, ValueAxis.ToHeight(high));
                    output.StrokePath();
                }
                x += step;
            }

            List<double> firstValues = new List<double>();
            List<double> lastValues = new List<double>();
            for (int col = 0; col < columnCount; col++)
            {
                // The heights of the first and last series in each column are gathered for the
                // up-down bars.
                firstValues.Add(ValueAxis.ToHeight(rows[0][col]));
                lastValues.Add(ValueAxis.ToHeight(rows[rowCount - 1][col]));
            }
            if (connector.HasUpDownBars)
            {
                connector.Draw(firstValues, lastValues, output, columnCount);
            }

            // Positions are kept for present values only, and markers are drawn in a second pass
            // after all lines and bars.
            Dictionary<KeyValuePair<int, int>, Vector2D> positions = new Dictionary<KeyValuePair<int, int>, Vector2D>();
            for (int row = 0; row < rowCount; row++)
            {
                for (int col = 0; col < columnCount; col++)
                {
                    if (!double.IsNaN(rows[row][col]))
                    {
                        double px = step * (0.5 + col);
                        double py = ValueAxis.ToHeight(rows[row][col]);
                        positions[new KeyValuePair<int, int>(row, col)] = new Vector2D(px, py);
                    }
                }
            }
            for (int row = 0; row < rowCount; row++)
            {
                for (int col = 0; col < columnCount; col++)
                {
                    Vector2D point;
                    if (positions.TryGetValue(new KeyValuePair<int, int>(row, col), out point))
                    {
                        rows[row].PointFormats.Draw(point.X, point.Y, col, row, output, rowCount);
                    }
                }
            }
        }

        public override void Render()
        {
            // Save and RestoreTo keep the stroke color and path changes made while drawing from
            // reaching later output.
            int state = output.Save();
            DrawStock();
            output.RestoreTo(state);
        }
    }
}
