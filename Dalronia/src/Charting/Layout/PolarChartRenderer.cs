/*
 * Draws the first series as a pie, bar-of-pie or pie-of-pie, or every series as concentric
 * doughnut rings, with the layout chosen in Render by the placement mode. The layouts share a
 * running angle and running totals. AccumulateTotals sums a row, DrawSlice sizes each wedge from
 * that sum and moves currentAngle on by the sweep, and the explosion set by UpdateExplosion both
 * shrinks radii and offsets slices. The split layouts merge the last GetSplitCount columns into
 * one aggregate slice that faces a secondary bar or pie.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
    internal class PolarChartRenderer : SeriesRenderer
    {
        private bool hasSplitPosition;
        private double explosion;
        private double gapWidth;
        private int splitPosition;
        private double secondPieSize;
        private double holeSize;
        /// <summary>
        /// Held in radians after the constructor. Slices run from here toward smaller angles.
        /// </summary>
        private double firstSliceAngle;
        private PaintMode mode;
        /// <summary>
        /// AccumulateTotals only adds to total and splitTotal. Only DrawDoughnut clears total, once
        /// per ring.
        /// </summary>
        private double total;
        private double splitTotal;
        private double currentAngle = Math.PI / 2;

        public PolarChartRenderer(List<ChartSeries> rows, PlotContext plotArea, GraphicsContext output, DocumentElement2 element, SeriesOptions options)
            : base(rows, plotArea, output, element, options)
        {
            mode = options.Placement;

            DocumentElement2 holeNode = null;
            if (element != null)
            {
                holeNode = element.FindChild(318769640);
            }
            // Every setting follows the same rule: an absent node leaves the field at zero, and
            // only an unparsable value gets the fallback. Values are percentages, so a fallback of
            // 50 becomes a hole of 0.5 of the radius.
            if (holeNode != null && !double.TryParse(holeNode.Attributes[5856].ToString(), out holeSize))
            {
                holeSize = 50d;
            }
            holeSize /= 100d;

            DocumentElement2 angleNode = null;
            if (element != null)
            {
                angleNode = element.FindChild(318769199);
            }
            if (angleNode != null && !double.TryParse(angleNode.Attributes[5856].ToString(), out firstSliceAngle))
            {
                firstSliceAngle = 0d;
            }
            // Degrees become radians measured from pi/2 in the opposite direction, so 0 gives pi/2
            // and 90 gives 0.
            firstSliceAngle = -Math.PI * (firstSliceAngle / 180d) + Math.PI / 2;

            DocumentElement2 gapNode = null;
            if (element != null)
            {
                gapNode = element.FindChild(318769424);
            }
            if (gapNode != null && !double.TryParse(gapNode.Attributes[5856].ToString(), out gapWidth))
            {
                gapWidth = 100d;
            }
            gapWidth /= 100d;

            DocumentElement2 sizeNode = null;
            if (element != null)
            {
                sizeNode = element.FindChild(318771750);
            }
            if (sizeNode != null && !double.TryParse(sizeNode.Attributes[5856].ToString(), out secondPieSize))
            {
                secondPieSize = 75d;
            }
            secondPieSize /= 100d;

            DocumentElement2 splitNode = null;
            if (element != null)
            {
                splitNode = element.FindChild(318772159);
            }
            double split = 0d;
            if (splitNode != null)
            {
                hasSplitPosition = true;
                if (!double.TryParse(splitNode.Attributes[5856].ToString(), out split))
                {
                    hasSplitPosition = false;
                }
            }
            // The cast truncates, so 2.7 becomes 2.
            splitPosition = (int)split;
        }

        /// <summary>
        /// Only non-missing values count. Values in the last splitCount columns also go to
        /// splitTotal. With a splitCount of 0 the condition can never hold, so only total grows.
        /// </summary>
        private void AccumulateTotals(int splitCount, int row)
        {
            for (int col = 0; col < columnCount; col++)
            {
                double value = rows[row][col];
                if (!double.IsNaN(value))
                {
                    total += value;
                    if (col >= columnCount - splitCount)
                    {
                        splitTotal += value;
                    }
                }
            }
        }

        private void UpdateExplosion(int row, int index)
        {
            // A point group of -1 falls back to the series' GroupIndex. Either way the value is a
            // percentage, so 25 gives 0.25.
            if (rows[row].GetPointGroup(index) != -1)
            {
                explosion = rows[row].GetPointGroup(index) / 100d;
                return;
            }
            explosion = rows[row].GroupIndex / 100d;
        }

        /// <summary>
        /// Builds an annular wedge: the outer arc from currentAngle toward smaller angles, then the
        /// inner arc back. An inner radius of 0 gives a plain wedge. The sweep is 2*pi*value/sum,
        /// so 25 out of 100 covers pi/2.
        /// </summary>
        private void DrawSlice(double cx, double cy, double radius, double value, double sum, int index, double innerRadius, int row)
        {
            bool filled;
            ApplyFill(index, row, out filled);
            bool stroked;
            ApplyStroke(index, row, out stroked);
            // A missing value or a zero sum draws nothing and leaves currentAngle unchanged.
            if (!double.IsNaN(value) && !sum.Equals(0d))
            {
                double sweep = 2 * Math.PI * value / sum;
                // Only slices of the last row are pushed out, along their bisector by explosion
                // times the radius. Earlier rows keep the center.
                double x = row < rowCount - 1 ? cx : cx + explosion * radius * Math.Cos(currentAngle - sweep / 2d);
                double y = row < rowCount - 1 ? cy : cy + explosion * radius * Math.Sin(currentAngle - sweep / 2d);
                output.StrokePath();
                if (filled || stroked)
                {
                    output.MoveTo(x + Math.Cos(currentAngle) * radius, y + Math.Sin(currentAngle) * radius);
                    output.Arc(x, y, radius, currentAngle, currentAngle - sweep, true);
                    output.SetPosition(x + Math.Cos(currentAngle - sweep) * innerRadius, y + Math.Sin(currentAngle - sweep) * innerRadius);
                    output.Arc(x, y, innerRadius, currentAngle - sweep, currentAngle, false);
                    output.SetPosition(x + Math.Cos(currentAngle) * radius, y + Math.Sin(currentAngle) * radius);
                }
                // The angle advances even when no color was set, so an unpainted slice still
                // leaves its gap. The paint operation then depends on which colors were set.
                currentAngle -= sweep;
                if (filled && stroked)
                {
                    output.ClosePathFill();
                    return;
                }
                if (filled)
                {
                    output.FillPath();
                    return;
                }
                if (stroked)
                {
                    output.StrokePath();
                }
            }
        }

        private void ApplyFill(int index, int row, out bool applied)
        {
            ColorValue color = rows[row].ResolveColor(index);
            if (color != null)
            {
                applied = true;
                output.SetFillColor(color);
                return;
            }
            applied = false;
        }

        private void ApplyStroke(int index, int row, out bool applied)
        {
            ColorValue color = rows[row].ResolveFill(index);
            if (color != null)
            {
                applied = true;
                output.SetStrokeColor(color);
                return;
            }
            applied = false;
        }

        /// <summary>
        /// Without a parsed split position, a third of the columns, rounded up, go to the split.
        /// For example, 7 columns give 2 plus 1, so 3.
        /// </summary>
        private int GetSplitCount()
        {
            int split;
            if (!hasSplitPosition)
            {
                split = columnCount / 3;
                if (columnCount % 3 != 0)
                {
                    split++;
                }
            }
            else
            {
                split = splitPosition;
            }
            return split;
        }

        private void DrawPie()
        {
            double cx = plotArea.Width / 2d;
            double cy = plotArea.Height / 2d;
            // Half the shorter side, divided by 1 + explosion so that an exploded slice still
            // fits. The explosion here is still the value Render set from the last series.
            double radius = Math.Min(plotArea.Width, plotArea.Height) / 2d;
            AccumulateTotals(0, 0);
            currentAngle = firstSliceAngle;
            double pieRadius = radius / (1d + explosion);
            for (int col = 0; col < columnCount; col++)
            {
                double value = rows[0][col];
                UpdateExplosion(0, col);
                DrawSlice(cx, cy, pieRadius, value, total, col, 0d, 0);
            }
        }

        private void DrawBarOfPie()
        {
            double gap = 0.145 * gapWidth * plotArea.Width;
            double cy = plotArea.Height / 2d;
            double radius, pieX, barLeft, barRight;
            // The main pie's diameter is the plot height, and the bar is radius*secondPieSize
            // wide. That makes the needed width height*(1 + secondPieSize/2), plus the gap.
            double needed = plotArea.Height * (1d + secondPieSize / 2d);
            // If that fits, the pair is centered with equal side margins. For example, a width of
            // 400, height of 200, gap setting of 1 and second size of 0.75 give a gap of 58,
            // margin 33.5, pie center 133.5, and a bar from 291.5 to 366.5.
            if (needed + gap < plotArea.Width)
            {
                radius = plotArea.Height / 2d;
                double margin = (plotArea.Width - needed - gap) / 2d;
                pieX = radius + margin;
                barLeft = margin + 2d * radius + gap;
                barRight = barLeft + radius * secondPieSize;
            }
            else
            {
                // Otherwise the radius solves 2r + gap + r*secondPieSize = width, and the pie
                // touches the left edge.
                radius = (plotArea.Width - gap) / (2d + secondPieSize);
                pieX = radius;
                barLeft = 2d * radius + gap;
                barRight = barLeft + radius * secondPieSize;
            }
            // The bar is centered vertically with height 2*radius*secondPieSize. In the example
            // above it runs from 25 to 175.
            double barTop = plotArea.Height / 2d - radius * secondPieSize;
            double barHeight = 2d * radius * secondPieSize;
            radius /= 1d + explosion;

            int split = GetSplitCount();
            AccumulateTotals(split, 0);
            // This start makes the aggregate slice, which is drawn last, span from
            // +pi*splitTotal/total to -pi*splitTotal/total. It is centered on angle 0, facing the
            // bar.
            currentAngle = -Math.PI * splitTotal / total;
            // The aggregate slice's edges sit at plus and minus this angle. The angle is capped at
            // pi/2.
            double connectorAngle = -currentAngle;
            if (connectorAngle > Math.PI / 2)
            {
                connectorAngle = Math.PI / 2;
            }

            // Index columnCount stands for the aggregate slice. Because its bisector is angle 0,
            // its offset is purely along x.
            UpdateExplosion(0, columnCount);
            output.MoveTo(barLeft, barTop);
            output.SetPosition(pieX + radius * (explosion + Math.Cos(connectorAngle)), cy - radius * Math.Sin(connectorAngle));
            output.MoveTo(barLeft, barTop + barHeight);
            output.SetPosition(pieX + radius * (explosion + Math.Cos(connectorAngle)), cy + radius * Math.Sin(connectorAngle));
            output.StrokePath();

            // The extra iteration at columnCount - split draws the aggregate slice from splitTotal
            // instead of a single value.
            for (int col = 0; col <= columnCount - split; col++)
            {
                double value = rows[0][col];
                UpdateExplosion(0, col == columnCount - split ? columnCount : col);
                if (col != columnCount - split)
                {
                    DrawSlice(pieX, cy, radius, value, total, col, 0d, 0);
                }
                else
                {
                    DrawSlice(pieX, cy, radius, splitTotal, total, columnCount, 0d, 0);
                }
            }

            // Segments are stacked downward from barTop, last column first. Each one is as tall as
            // its absolute share of splitTotal.
            for (int col = columnCount - 1; col >= columnCount - split; col--)
            {
                double value = rows[0][col];
                if (!double.IsNaN(value) && !splitTotal.Equals(0d))
                {
                    bool filled, stroked;
                    ApplyStroke(col, 0, out stroked);
                    ApplyFill(col, 0, out filled);
                    double share = Math.Abs(value) / splitTotal;
                    double height = share * barHeight;
                    output.Rect(barLeft, barTop, barRight, barTop + height);
                    barTop += height;
                    if (filled && stroked)
                    {
                        output.ClosePathFill();
                    }
                    else if (filled)
                    {
                        output.FillPath();
                    }
                    else if (stroked)
                    {
                        output.StrokePath();
                    }
                }
            }
        }

        private void DrawPieOfPie()
        {
            double gap = 0.2 * plotArea.Width * gapWidth;
            // The layout solves 2r + 2r*secondPieSize + gap = width, so the main pie touches the
            // left edge and the small pie the right edge. A width of 400, gap setting of 1 and
            // size of 0.75 give a gap of 80, a radius near 91.4 and a small radius near 68.6.
            double radius = (plotArea.Width - gap) / (2d * (1d + secondPieSize));
            double smallRadius = secondPieSize * radius;
            double pieX = radius;
            double smallX = plotArea.Width - smallRadius;
            double cy = plotArea.Height / 2d;
            double smallY = cy;

            int split = GetSplitCount();
            AccumulateTotals(split, 0);
            currentAngle = -Math.PI * splitTotal / total;
            radius /= 1d + explosion;
            smallRadius /= 1d + explosion;

            int topIndex = 0;
            int bottomIndex = 0;
            double topAngle = 0d;
            double bottomAngle = 0d;
            double angle = 0d;
            double connectorAngle = -currentAngle;
            // The connector angle is capped at a fixed limit here, while bar-of-pie caps it at
            // pi/2.
            if (connectorAngle > 1.413716694115407)
            {
                connectorAngle = 1.413716694115407;
            }
            if (!total.Equals(0d))
            {
                angle = -Math.PI * splitTotal / total;
            }
            // This replays the secondary slices from the same start angle to find the slices
            // crossing -pi/2 and -3*pi/2, whose bisectors place the connector ends. turns shifts
            // both reference angles by a full turn once the walk passes another multiple of -2*pi.
            int turns = 0;
            for (int col = columnCount - split; col < columnCount; col++)
            {
                double value = rows[0][col];
                double sweep = 2 * Math.PI * value / splitTotal;
                double next = angle - sweep;
                if (next < -2 * Math.PI * (turns + 1))
                {
                    turns++;
                }
                if (angle > -Math.PI / 2 - 2 * Math.PI * turns && next < -Math.PI / 2 - 2 * Math.PI * turns)
                {
                    topIndex = col;
                    topAngle = angle - sweep / 2d;
                }
                if (angle > -3 * Math.PI / 2 - 2 * Math.PI * turns && next < -3 * Math.PI / 2 - 2 * Math.PI * turns)
                {
                    bottomIndex = col;
                    bottomAngle = angle - sweep / 2d;
                }
                angle = next;
            }

            // Connectors run from the main pie's edges at plus and minus the connector angle to
            // the top and bottom of the small circle. Each end is shifted by the explosion of the
            // slice found there.
            UpdateExplosion(0, columnCount);
            output.MoveTo(pieX + radius * (explosion + Math.Cos(connectorAngle)), cy - radius * Math.Sin(connectorAngle));
            UpdateExplosion(0, topIndex);
            output.SetPosition(smallX + smallRadius * explosion * Math.Cos(topAngle), smallY + smallRadius * explosion * Math.Sin(topAngle) - smallRadius);
            UpdateExplosion(0, columnCount);
            output.MoveTo(pieX + radius * (explosion + Math.Cos(connectorAngle)), cy + radius * Math.Sin(connectorAngle));
            UpdateExplosion(0, bottomIndex);
            output.SetPosition(smallX + smallRadius * explosion * Math.Cos(bottomAngle), smallY + smallRadius * explosion * Math.Sin(bottomAngle) + smallRadius);
            output.StrokePath();

            for (int col = 0; col <= columnCount - split; col++)
            {
                double value = rows[0][col];
                UpdateExplosion(0, col == columnCount - split ? columnCount : col);
                if (col != columnCount - split)
                {
                    DrawSlice(pieX, cy, radius, value, total, col, 0d, 0);
                }
                else
                {
                    DrawSlice(pieX, cy, radius, splitTotal, total, columnCount, 0d, 0);
                }
            }

            // The main pie moved currentAngle on, so it is reset before the small pie is drawn
            // against splitTotal.
            if (!total.Equals(0d))
            {
                currentAngle = -Math.PI * splitTotal / total;
            }
            for (int col = columnCount - split; col < columnCount; col++)
            {
                double value = rows[0][col];
                UpdateExplosion(0, col);
                DrawSlice(smallX, smallY, smallRadius, value, splitTotal, col, 0d, 0);
            }
        }

        private void DrawDoughnut()
        {
            double cx = plotArea.Width / 2d;
            double cy = plotArea.Height / 2d;
            double radius = Math.Min(plotArea.Width, plotArea.Height) / 2d;
            radius /= 1d + explosion;
            // holeSize of the radius is left empty, and the rest is split evenly among the series.
            // A radius of 100, a hole of 0.5 and two series give rings from 50 to 75 and from 75
            // to 100.
            double hole = radius * holeSize;
            radius *= (1d - holeSize) / rowCount;
            for (int row = 0; row < rowCount; row++)
            {
                // Each ring restarts at the first-slice angle and sums only its own row.
                currentAngle = firstSliceAngle;
                total = 0d;
                AccumulateTotals(0, row);
                for (int col = 0; col < columnCount; col++)
                {
                    double value = rows[row][col];
                    UpdateExplosion(row, col);
                    DrawSlice(cx, cy, hole + radius * (row + 1), value, total, col, hole + radius * row, row);
                }
            }
        }

        public override void Render()
        {
            int state = output.Save();
            // The last series' group index sets the initial explosion used to shrink radii. Modes
            // other than the four listed draw nothing.
            explosion = rows[rowCount - 1].GroupIndex / 100d;
            switch (mode)
            {
                case PaintMode.Default:
                    DrawPie();
                    break;
                case PaintMode.Black:
                    DrawBarOfPie();
                    break;
                case PaintMode.Stretch:
                    DrawPieOfPie();
                    break;
                case PaintMode.Center:
                    DrawDoughnut();
                    break;
            }
            output.RestoreTo(state);
        }
    }
}
