/*
 * Draws area-style series in one of three value layouts, chosen in Render from the base options:
 * raw values, stacked running totals, or each value's share of its column total. Each layout
 * computes a point per (series, category) pair, strokes one segment at a time when grouping is
 * Lines, and builds closed band polygons when grouping is Filled. Point markers follow only when
 * not Filled. Up/down bars come last, from the first and last series' heights. Rows index series
 * and columns index categories; rows, rowCount, columnCount, plotArea, output, options and
 * ValueAxis are inherited from SeriesRenderer.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Output;
using Dalronia.Xml;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
    class AreaChartRenderer : SeriesRenderer
    {
        /// <summary>
        /// Draws up/down bars between the first and last series' heights, and only when
        /// HasUpDownBars is set.
        /// </summary>
        SeriesConnector connector;
        /// <summary>
        /// Picks the drawing style: Lines strokes each segment with its own colour and then draws
        /// markers, while Filled builds closed polygons and draws no markers.
        /// </summary>
        AlignMode grouping;

        /// <summary>
        /// Grouping is copied from settings, but the connector is built from the element and the
        /// base renderer's options field.
        /// </summary>
        public AreaChartRenderer(List<ChartSeries> rows, PlotContext plotArea, GraphicsContext output, DocumentElement2 element, SeriesOptions settings)
            : base(rows, plotArea, output, element, settings)
        {
            grouping = settings.Grouping;
            connector = new SeriesConnector(element, options);
        }

        /// <summary>
        /// Sets the stroke colour from the series' resolved colour at that column. When it resolves
        /// to null, the current stroke colour is left as it was, and visible tells the caller to
        /// skip the stroke.
        /// </summary>
        void ApplyStroke(int row, int column, out bool visible)
        {
            ColorValue c = rows[row].ResolveFill(column);
            if (c != null)
            {
                visible = true;
                output.SetStrokeColor(c);
                return;
            }

            visible = false;
        }

        /// <summary>
        /// Sets the fill colour from the series' resolved colour at that column; filled is false
        /// and the fill colour is untouched when it resolves to null.
        /// </summary>
        void ApplyFill(int row, int column, out bool filled)
        {
            ColorValue c = rows[row].ResolveColor(column);
            if (c != null)
            {
                filled = true;
                output.SetFillColor(c);
                return;
            }

            filled = false;
        }

        /// <summary>
        /// Walks every (series, column) pair but draws a marker only for pairs present in the
        /// dictionary, so points skipped as NaN by RenderStandard get none. Each marker sits inside
        /// its own Save/RestoreTo, so its styling does not leak into the next one.
        /// </summary>
        void DrawMarkers(Dictionary<KeyValuePair<int, int>, Vector2D> value)
        {
            for (int row = 0; row < rowCount; ++row)
            {
                for (int j = 0; j < columnCount; ++j)
                {
                    int start;
                    start = output.Save();
                    Vector2D point;
                    KeyValuePair<int, int> POS = new KeyValuePair<int, int>(row, j);
                    if (value.TryGetValue(POS, out point))
                        rows[row].PointFormats.Draw(point.X, point.Y, j, row, output, rowCount);
                    output.RestoreTo(start);
                }
            }
        }

        void RenderStacked()
        {
            output.SetLineWidth(1.5);
            output.SetCapStyle(Dalronia.Drawing.LineJoin2.Round);
            output.SetJoinStyle(Dalronia.Drawing.LineCap2.Round);

            // Running totals per category, with NaN counted as 0: values 2, 3, NaN for series 0–2
            // at one category give 2, 5, 5.
            double[,] lastVals = new double[rowCount, columnCount]; // serCount, xCount
            for (int i = 0; i < columnCount; ++i)
            {
                for (int ser = 0; ser < rowCount; ++ser)
                {
                    double val = rows[ser][i];
                    if (double.IsNaN(val))
                        val = 0;
                    if (ser == 0)
                        lastVals[ser, i] = val;
                    else
                        lastVals[ser, i] = lastVals[ser - 1, i] + val;
                }
            }


            // A series with an overlay is skipped here only under Lines grouping; under any other
            // grouping this loop draws nothing.
            for (int ser = 0; ser < rowCount; ++ser)
            {
                ValueAxis.ToHeight(0);

                if (!rows[ser].HasOverlay || grouping != AlignMode.Lines)
                {
                    for (int i = 0; i < columnCount; ++i)
                    {
                        // Centres each category in an equal slot: width 300 with 3 columns gives x
                        // = 50, 150, 250.
                        double px = plotArea.Width / columnCount * (0.5 + i);
                        double py = ValueAxis.ToHeight(lastVals[ser, i]);

                        // Each segment is stroked on its own, so the segment ending at point i
                        // takes point i's colour. MoveTo after the stroke restarts the path at the
                        // same point. An invisible point leaves the path at the last visible
                        // point, so the next visible segment starts from there.
                        if (grouping == AlignMode.Lines)
                        {
                            bool isVis;
                            ApplyStroke(ser, i, out isVis);
                            if (isVis)
                            {
                                if (i == 0)
                                    output.MoveTo(px, py);
                                else
                                {
                                    output.SetPosition(px, py);
                                    output.StrokePath();
                                    output.MoveTo(px, py);
                                }
                            }
                        }
                    }
                }
            }

            // Builds one band per series ser + 1, lying between the cumulative line of series ser
            // and its own. For ser = −1 the lower edge is the zero baseline. Fill and stroke
            // colours come from column 0 of the band's series.
            if (grouping == AlignMode.Filled)
            {
                for (int ser = -1; ser < rowCount - 1; ++ser)
                {
                    bool isFillVis;
                    bool isVis;
                    ApplyFill(ser + 1, 0, out isFillVis);
                    ApplyStroke(ser + 1, 0, out isVis);

                    if (!isFillVis && !isVis)
                        continue;

                    if (ser == -1)
                    {
                        output.MoveTo(0, ValueAxis.ToHeight(0));
                        for (int i = 0; i < columnCount; ++i)
                            output.SetPosition(plotArea.Width / (columnCount - 1) * i, ValueAxis.ToHeight(lastVals[0, i]));
                        output.SetPosition(plotArea.Width, ValueAxis.ToHeight(0));
                        output.SetPosition(0, ValueAxis.ToHeight(0));
                    }
                    else
                    {
                        // Traces the lower boundary left to right, steps up at the last column,
                        // returns right to left along the upper boundary and ends back at the
                        // start.
                        output.MoveTo(0, ValueAxis.ToHeight(lastVals[ser, 0]));
                        for (int i = 0; i < columnCount; ++i)
                            output.SetPosition(plotArea.Width / (columnCount - 1) * i, ValueAxis.ToHeight(lastVals[ser, i]));
                        output.SetPosition(plotArea.Width, ValueAxis.ToHeight(lastVals[ser + 1, columnCount - 1]));
                        for (int i = columnCount - 1; i >= 0; --i)
                            output.SetPosition(plotArea.Width / (columnCount - 1) * i, ValueAxis.ToHeight(lastVals[ser + 1, i]));
                        output.SetPosition(0, ValueAxis.ToHeight(lastVals[ser, 0]));
                    }

                    // Fill and stroke together use ClosePathFill, fill alone uses FillPath, and
                    // stroke alone uses StrokePath.
                    if (isFillVis && isVis)
                        output.ClosePathFill();
                    else if (isFillVis)
                        output.FillPath();
                    else
                        output.StrokePath();
                }
            }


            // Markers use slot-centred x and the cumulative heights, so they sit on the stacked
            // lines, not on raw values.
            if (grouping != AlignMode.Filled)
            {
                    for (int ser = 0; ser < rowCount; ++ser)
                    {
                        for (int i = 0; i < columnCount; ++i)
                        {
                            int start;
                            start = output.Save();
                            rows[ser].PointFormats.Draw(plotArea.Width / columnCount * (0.5 + i), ValueAxis.ToHeight(lastVals[ser, i]), i, ser, output, rowCount);
                            output.RestoreTo(start);
                        }
                    }
            }

            // lst holds the bottom series' heights and lstl the top series' stacked totals. Both
            // index rows 0 and rowCount − 1, so at least one series is required.
            List<double> lst = new List<double>(), lstl = new List<double>();
            for (int i = 0; i < columnCount; ++i)
            {
                lst.Add(ValueAxis.ToHeight(lastVals[0, i]));
                lstl.Add(ValueAxis.ToHeight(lastVals[rowCount - 1, i]));
            }
            if (connector.HasUpDownBars)
                connector.Draw(lst, lstl, output, columnCount);
        }

        /// <summary>
        /// Stacks each series' signed share of its column's absolute total. The running fraction is
        /// mapped into the pixel span between axis values 0 and 100.
        /// </summary>
        void RenderPercent()
        {
            output.SetLineWidth(1.5);
            output.SetCapStyle(Dalronia.Drawing.LineJoin2.Round);
            output.SetJoinStyle(Dalronia.Drawing.LineCap2.Round);

            // Per-column sum of absolute values, with NaN read as 0, used as the divisor for every
            // share.
            double[] lastVals = new double[columnCount]; // xCount
            double[] valPercent = new double[columnCount]; // xCount
            // Screen y of each running fraction, kept for the up/down bars.
            double[,] top = new double[rowCount, columnCount]; // serCount, xCount
            double start0 = ValueAxis.ToHeight(0d);
            for (int i = 0; i < columnCount; ++i)
            {
                lastVals[i] = 0;
                valPercent[i] = 0;
            }

            for (int i = 0; i < columnCount; ++i)
            {
                for (int ser = 0; ser < rowCount; ++ser)
                {
                    double val = rows[ser][i];
                    if (double.IsNaN(val))
                        val = 0;
                    lastVals[i] += Math.Abs(val);
                }
            }

            // With fraction f, the point lands at ToHeight(0) + f × depth, so f = 1 maps to the
            // height of axis value 100.
            double depth = ValueAxis.ToHeight(100d) - ValueAxis.ToHeight(0d);
            Dictionary<KeyValuePair<int, int>, Vector2D> cache = new Dictionary<KeyValuePair<int, int>, Vector2D>();

            for (int ser = 0; ser < rowCount; ++ser)
            {
                for (int i = 0; i < columnCount; ++i)
                {
                    // Lines grouping centres points in slots; Filled spreads them edge to edge
                    // across the full width.
                    double px = grouping == AlignMode.Lines ? plotArea.Width / columnCount * (0.5 + i) : plotArea.Width / (columnCount - 1) * i;

                    double val = rows[ser][i];
                    if (double.IsNaN(rows[ser][i]))
                        val = 0;

                    // A column whose values are all 0 or NaN keeps fraction 0 and plots on the
                    // baseline, which avoids a zero divisor. Shares are signed: column values 1,
                    // −1, 2 have total 4 and give running fractions 0.25, 0, 0.5.
                    if (lastVals[i] != 0)
                        valPercent[i] += val / lastVals[i];
                    double py = valPercent[i] * depth;
                    py += start0;
                    top[ser, i] = py;

                    Vector2D pnt = new Vector2D(px, py);
                    KeyValuePair<int, int> POS = new KeyValuePair<int, int>(ser, i);
                    // Every pair gets a cached point here, because NaN has already been replaced
                    // by 0.
                    cache[POS] = pnt;

                    // The first column always starts the path. Later columns are stroked only when
                    // that point's colour resolves.
                    if (grouping == AlignMode.Lines)
                    {
                        if (i == 0)
                            output.MoveTo(px, py);
                        else
                        {
                            bool isVis;
                            ApplyStroke(ser, i, out isVis);
                            if (isVis)
                            {
                                output.SetPosition(px, py);
                                output.StrokePath();
                                output.MoveTo(px, py);
                            }
                        }
                    }
                }
            }

            if (grouping == AlignMode.Filled)
            {
                for (int ser = -1; ser < rowCount - 1; ++ser)
                {
                    bool isFillVis;
                    bool isVis;
                    ApplyFill(ser + 1, 0, out isFillVis);
                    ApplyStroke(ser + 1, 0, out isVis);

                    if (!isFillVis && !isVis)
                        continue;

                    // The first band runs from the baseline through series 0's cached points and
                    // back along the baseline.
                    if (ser == -1)
                    {
                        output.MoveTo(0, ValueAxis.ToHeight(0d));
                        for (int i = 0; i < columnCount; ++i)
                        {
                            KeyValuePair<int, int> POS = new KeyValuePair<int, int>(ser + 1, i);
                            Vector2D pnt;
                            if (cache.TryGetValue(POS, out pnt))
                                output.LineTo(pnt);
                        }
                        output.SetPosition(plotArea.Width, ValueAxis.ToHeight(0d));
                        output.SetPosition(0, ValueAxis.ToHeight(0d));
                    }
                    else
                    {
                        // Same band outline as in the stacked layout, traced through cached
                        // points: along series ser, up to series ser + 1 at the last column, back
                        // along ser + 1, and closed at ser's first point.
                        KeyValuePair<int, int> POS = new KeyValuePair<int, int>(ser, 0);
                        Vector2D pnt;
                        if (cache.TryGetValue(POS, out pnt))
                            output.MoveTo(pnt);
                        for (int i = 0; i < columnCount; ++i)
                        {
                            POS = new KeyValuePair<int, int>(ser, i);
                            if (cache.TryGetValue(POS, out pnt))
                                output.LineTo(pnt);
                        }
                        POS = new KeyValuePair<int, int>(ser + 1, columnCount - 1);
                        if (cache.TryGetValue(POS, out pnt))
                            output.LineTo(pnt);
                        for (int i = columnCount - 1; i >= 0; --i)
                        {
                            POS = new KeyValuePair<int, int>(ser + 1, i);
                            if (cache.TryGetValue(POS, out pnt))
                                output.LineTo(pnt);
                        }
                        POS = new KeyValuePair<int, int>(ser, 0);
                        if (cache.TryGetValue(POS, out pnt))
                            output.LineTo(pnt);
                    }

                    if (isFillVis && isVis)
                        output.ClosePathFill();
                    else if (isFillVis)
                        output.FillPath();
                    else
                        output.StrokePath();
                }
            }

            if (grouping != AlignMode.Filled)
                DrawMarkers(cache);

            // Uses the stored screen heights of the first and last series for the up/down bars.
            List<double> lst = new List<double>(), lstl = new List<double>();
            for (int i = 0; i < columnCount; ++i)
            {
                lst.Add(top[0, i]);
                lstl.Add(top[rowCount - 1, i]);
            }
            if (connector.HasUpDownBars)
                connector.Draw(lst, lstl, output, columnCount);
        }

        /// <summary>
        /// Plots raw values. NaN values get no point and break both the line and the filled area
        /// into separate runs.
        /// </summary>
        void RenderStandard()
        {
            output.SetLineWidth(1.5);
            output.SetCapStyle(Dalronia.Drawing.LineJoin2.Round);
            output.SetJoinStyle(Dalronia.Drawing.LineCap2.Round);

            Dictionary<KeyValuePair<int, int>, Vector2D> dic = new Dictionary<KeyValuePair<int, int>, Vector2D>();
            for (int i = 0; i < rowCount; ++i)
            {
                double[] values = new double[columnCount];
                for (int j = 0; j < columnCount; ++j)
                    values[j] = rows[i][j];

                ValueAxis.ToHeight(0);
                for (int j = 0; j < columnCount; ++j)
                {
                    // A skipped NaN leaves no dictionary entry, which later splits filled runs and
                    // suppresses that marker.
                    if (double.IsNaN(values[j]))
                        continue;

                    double px = grouping == AlignMode.Lines ? plotArea.Width / columnCount * (0.5 + j) : plotArea.Width / (columnCount - 1) * j;
                    double py = ValueAxis.ToHeight(values[j]);
                    Vector2D pnt = new Vector2D(px, py);
                    KeyValuePair<int, int> POS = new KeyValuePair<int, int>(i, j);
                    dic[POS] = pnt;

                    // A new subpath starts at the first column, right after a NaN, or where
                    // HasPointMarker reports a marker for j. In those cases no segment is drawn
                    // into the point.
                    if (j == 0 || double.IsNaN(values[j - 1]) || rows[i].HasPointMarker(j))
                        output.MoveTo(px, py);
                    else if (grouping == AlignMode.Lines)
                    {
                        bool isVis;
                        ApplyStroke(i, j, out isVis);
                        if (isVis)
                        {
                            output.SetPosition(px, py);
                            output.StrokePath();
                            output.MoveTo(px, py);
                        }
                    }
                }
            }

            // Each contiguous run of points in a series becomes its own polygon closed down to the
            // zero baseline. Values 1, NaN, 2, 3 give a run at column 0 alone and a run over
            // columns 2–3.
            if (grouping == AlignMode.Filled)
            {
                for (int row = 0; row < rowCount; ++row)
                {
                    bool started = false;
                    Vector2D first = new Vector2D(0, 0);

                    bool isFillVis;
                    bool isVis;
                    ApplyFill(row, 0, out isFillVis);
                    ApplyStroke(row, 0, out isVis);

                    if (!isFillVis && !isVis)
                        continue;

                    for (int j = 0; j < columnCount; ++j)
                    {
                        KeyValuePair<int, int> POS = new KeyValuePair<int, int>(row, j);
                        // A missing next key, from a NaN or from the position past the last
                        // column, ends the current run and triggers its closing.
                        KeyValuePair<int, int> NEXT = new KeyValuePair<int, int>(row, j + 1);

                        Vector2D pnt;
                        if (dic.TryGetValue(POS, out pnt))
                        {
                            if (!started)
                            {
                                started = true;
                                first = pnt;
                                output.MoveTo(pnt);
                            }
                            else
                                output.LineTo(pnt);

                            Vector2D next;
                            if (!dic.TryGetValue(NEXT, out next))
                            {
                                // Closes the run by dropping to the baseline under the last point,
                                // moving back under the first point and rising to the first point.
                                output.SetPosition(pnt.X, ValueAxis.ToHeight(0));
                                output.SetPosition(first.X, ValueAxis.ToHeight(0));
                                output.LineTo(first);

                                if (isFillVis && isVis)
                                    output.ClosePathFill();
                                else if (isFillVis)
                                    output.FillPath();
                                else
                                    output.StrokePath();
                            }
                        }
                        else
                            started = false;
                    }
                }
            }

            if (grouping != AlignMode.Filled)
                DrawMarkers(dic);

            // Up/down bars here take the raw first and last series values, NaN included, straight
            // through ToHeight.
            List<double> lst = new List<double>(), lstl = new List<double>();
            for (int i = 0; i < columnCount; ++i)
            {
                lst.Add(ValueAxis.ToHeight(rows[0][i]));
                lstl.Add(ValueAxis.ToHeight(rows[rowCount - 1][i]));
            }
            if (connector.HasUpDownBars)
                connector.Draw(lst, lstl, output, columnCount);
        }

        /// <summary>
        /// Layouts not listed in the switch draw nothing. State is restored in every case, so line
        /// and colour settings never outlive this call.
        /// </summary>
        public override void Render()
        {
            int state = output.Save();

            switch (options.Layout)
            {
                case ValueMode.Default:
                case ValueMode.Line:
                    RenderStandard();
                    break;

                case ValueMode.Percent:
                    RenderPercent();
                    break;

                case ValueMode.Stacked:
                    RenderStacked();
                    break;

            }

            output.RestoreTo(state);
        }
    }
}
