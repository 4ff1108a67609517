/*
 * Holds the marker settings for one series and draws point markers. The constructor reads the
 * optional shared marker element into shared symbol, fill, stroke and size values, and
 * LoadPointOverrides records per-point exceptions keyed by point index. Draw merges three layers:
 * style defaults from MarkerStyle, then the shared values, then the point overrides. It hands the
 * result to DrawShape, which builds the shape's path and paints it through PaintPath. The output
 * context is stored on each Draw call and used by the private drawing helpers, so they work only
 * during Draw.
 */
namespace Dalronia.Charting.Layout
{
    using System;
    using System.Collections.Generic;
    using Dalronia.Drawing.Colors;
    using Dalronia.Publishing;
    using global::Dalronia.Publisher.Output;

    internal class SeriesMarkers
    {
        private DocumentElement2 markerNode;
        /// <summary>
        /// Entries are only ever set to true, and an absent key means the point keeps its fill or
        /// stroke.
        /// </summary>
        private Dictionary<int, bool> pointNoStroke, pointNoFill;
        private bool hasSharedMarker;
        private DocumentElement2 seriesNode, sizeNode, symbolNode, strokeColorNode, fillColorNode, noFillNode, noStrokeNode;
        /// <summary>
        /// Per-point sizes; GetSize returns -1 for points with no entry.
        /// </summary>
        private Dictionary<int, int> pointSizes;
        private Dictionary<int, string> pointSymbols;
        private  Dictionary<string, int> shapeIndices;
        private Dictionary<int, ColorValue> pointFillColors, pointStrokeColors;
		private MarkerStyle style;
		private GraphicsContext output;
        /// <summary>
        /// Set to false only by a no-fill or no-stroke child of the shared marker. False turns that
        /// part off for every point, and point overrides cannot turn it back on.
        /// </summary>
        private bool sharedFill = true, sharedStroke = true;
        /// <summary>
        /// Null unless the shared marker gives a colour; Draw then falls back to the style's varied
        /// colour.
        /// </summary>
        private ColorValue sharedFillColor, sharedStrokeColor;
        /// <summary>
        /// 0 when the shared marker has no size element. DrawShape turns any size of 0 or below
        /// into 5.
        /// </summary>
        private int sharedSize;
        private string sharedSymbol = "";

		public const int DefaultMarkerSize = 5;

        public SeriesMarkers(DocumentElement2 node, MarkerStyle style)
        {
            this.seriesNode = node;
			this.style = style;
            this.pointSymbols = new Dictionary<int, string>();
            this.pointSizes = new Dictionary<int, int>();
            this.pointNoStroke = new Dictionary<int, bool>();
            this.pointNoFill = new Dictionary<int, bool>();
            this.pointStrokeColors = new Dictionary<int, ColorValue>();
            this.pointFillColors = new Dictionary<int, ColorValue>();
            if (seriesNode != null)
            {
                // markerNode stays null without a series node, so the shared values keep their
                // field defaults.
                markerNode = seriesNode.FindChild(318770356);
            }
            if (markerNode != null)
            {
                hasSharedMarker = true;
                symbolNode = markerNode.FindChild(318772388);
                // The no-fill and fill-colour elements are two levels down. The no-stroke and
                // stroke-colour elements share the same first step and go one level deeper.
                noFillNode = markerNode.SelectSingleNode(318772163, 620760580);
                fillColorNode = markerNode.SelectSingleNode(318772163, 620761939);
                noStrokeNode = markerNode.SelectSingleNode(318772163, 620760123, 620760580);
                strokeColorNode = markerNode.SelectSingleNode(318772163, 620760123, 620761939);
                sizeNode = markerNode.FindChild(318772001);


                if (symbolNode != null)
                    sharedSymbol = symbolNode.Attributes[5856].ToString();
                if (noFillNode != null)
                    sharedFill = false;
                if (fillColorNode != null)
                    sharedFillColor = style.ParseColor(fillColorNode);
                if (noStrokeNode != null)
                    sharedStroke = false;
                if (strokeColorNode != null)
                    sharedStrokeColor = style.ParseColor(strokeColorNode);
                // A size that fails to parse falls back to 5.
                if (sizeNode != null)
                    if (!Int32.TryParse(sizeNode.Attributes[5856].ToString(), out sharedSize))
                        sharedSize = 5;
            }
            // The positions match MarkerStyle's shape list, so Draw can compare a symbol name's
            // position with shapes chosen by series index.
            if (shapeIndices == null)
            {
                shapeIndices = new Dictionary<string, int>();
                shapeIndices.Add("diamond", 0);
                shapeIndices.Add("square", 1);
                shapeIndices.Add("triangle", 2);
                shapeIndices.Add("x", 3);
                shapeIndices.Add("star", 4);
                shapeIndices.Add("circle", 5);
                shapeIndices.Add("plus", 6);
                shapeIndices.Add("dot", 7);
                shapeIndices.Add("dash", 8);
            }
        }
        /// <summary>
        /// Returns false for points without an entry.
        /// </summary>
        private bool IsStrokeDisabled(int index)
        {
            bool result = false;
            if (pointNoStroke.TryGetValue(index, out result))
                return result;
            return false;
        }
        private bool IsFillDisabled(int index)
        {
            bool result = false;
            if (pointNoFill.TryGetValue(index, out result))
                return result;
            return false;
        }
        /// <summary>
        /// Returns null for points without an override; the same holds for the two colour getters
        /// below.
        /// </summary>
        private string GetSymbol(int index)
        {
            string result = null;
            if (pointSymbols.TryGetValue(index, out result))
                return result;
            return result;
        }
        private ColorValue GetStrokeColor(int index)
        {
            ColorValue result = null;
            if (pointStrokeColors.TryGetValue(index, out result))
                return result;
            return result;
        }
        private ColorValue GetFillColor(int index)
        {
            ColorValue result = null;
            if (pointFillColors.TryGetValue(index, out result))
                return result;
            return result;
        }
        /// <summary>
        /// Returns -1 when there is no entry. The short Draw overload uses the shared size for any
        /// value not above 0.
        /// </summary>
        private int GetSize(int index)
        {
            int result = -1;
            if (pointSizes.TryGetValue(index, out result))
                return result;
            return result;
        }
        /// <summary>
        /// Fill with stroke calls ClosePathFill at width 0.7, and fill alone drops the width to
        /// 0.1. Stroke alone strokes the path, and neither flag leaves the path unpainted.
        /// </summary>
        private void PaintPath(bool fill, bool stroke)
        {
            output.SetLineWidth(0.7);
            if (fill == true)
            {
                if (stroke == true)
                    output.ClosePathFill();
                else
                {
                    output.SetLineWidth(0.1);
                    output.FillPath();
                }
            }
            else
            {
                if (stroke == true)
                    output.StrokePath();
            }
        }
        /// <summary>
        /// The saved state is restored at the end, so the colours and line widths set here stay
        /// local to one marker.
        /// </summary>
        private void DrawShape(double x, double y, double size, string shape,
                                    Dalronia.Drawing.Colors.ColorValue strokeColor, Dalronia.Drawing.Colors.ColorValue fillColor, bool fill, bool stroke)
        {
            int state = output.Save();
            output.SetFillColor(fillColor);
            output.SetStrokeColor(strokeColor);
            if (size <= 0)
                size = 5;
            double shrink = 0.25;
            // Turns the marker size into a half-extent around (x, y). Size 5 gives 13 - 6 - 1.25 =
            // 5.75, divided by 3 ≈ 1.92. Size 8 gives 13 - 2 = 11, or about 3.67.
            size = 13 + (size - 8) * 2 - shrink * size;
            size /= 3;
            double sqrt3 = Math.Sqrt(3.0);

            // A shape name that matches no case draws nothing.
            switch (shape)
            {
                // The four vertices lie one half-extent left, below, right and above the centre,
                // and the last point returns to the start.
                case "diamond":
                    output.MoveTo(x - size, y);
                    output.SetPosition(x, size + y);
                    output.SetPosition(x + size, y);
                    output.SetPosition(x, -size + y);
                    output.SetPosition(x - size, y);
                    PaintPath(fill, stroke);
                    break;
                case "circle":
                    output.Circle(x, y, size);
                    PaintPath(fill, stroke);
                    break;
                case "triangle":
                    // Equilateral triangle with every side 2·size. The apex is size·2√3/3 from y
                    // and the base is size·√3/3 on the other side, so the centroid sits exactly at
                    // (x, y).
                    output.MoveTo(x, y + sqrt3 * 2 * size / 3);
                    output.SetPosition(x - size, y - 2 * size * (sqrt3 / 2 - sqrt3 / 3));
                    output.SetPosition(x + size, y - 2 * size * (sqrt3 / 2 - sqrt3 / 3));
                    output.SetPosition(x, y + sqrt3 * 2 * size / 3);
                    PaintPath(fill, stroke);
                    break;
                // When fill is on, a square of the full extent is filled first, and the cross
                // lines are built afterwards. Star and x do the same.
                case "plus":
                    if (fill)
                    {
                        output.Rect(x - size, y - size, x + size, y + size);
                        output.FillPath();
                    }
                    output.MoveTo(x - size, y);
                    output.SetPosition(x + size, y);
                    output.MoveTo(x, y - size);
                    output.SetPosition(x, y + size);
                    PaintPath(fill, stroke);
                    break;
                case "square":
                    output.Rect(x - size, y - size, x + size, y + size);
                    PaintPath(fill, stroke);
                    break;
                case "star":
                    if (fill)
                    {
                        output.Rect(x - size, y - size, x + size, y + size);
                        output.FillPath();
                    }
                    output.MoveTo(x - size, y - size);
                    output.SetPosition(x + size, y + size);
                    output.MoveTo(x - size, y + size);
                    output.SetPosition(x + size, y - size);
                    output.MoveTo(x, y + size);
                    output.SetPosition(x, y - size);
                    PaintPath(fill, stroke);
                    break;
                case "x":
                    if (fill)
                    {
                        output.Rect(x - size, y - size, x + size, y + size);
                        output.FillPath();
                    }
                    output.MoveTo(x - size, y - size);
                    output.SetPosition(x + size, y + size);
                    output.MoveTo(x - size, y + size);
                    output.SetPosition(x + size, y - size);
                    PaintPath(fill, stroke);
                    break;
                case "dot":
                    // Dot is a bar from x to x + size, 2·size/5 tall. Dash is the same height but
                    // centred on x and 2·size long.
                    output.Rect(x, y - size / 5, x + size, y + size / 5);
                    PaintPath(fill, stroke);
                    break;
                case "dash":
                    output.Rect(x - size, y - size / 5, x + size, y + size / 5);
                    PaintPath(fill, stroke);
                    break;
            }
            output.RestoreTo(state);
        }
        /// <summary>
        /// Reads the same child paths as the shared marker, but relative to the given per-point
        /// element. Entries are only added or replaced, so a second call for the same index keeps
        /// any earlier overrides that the new element lacks.
        /// </summary>
        public void LoadPointOverrides(DocumentElement2 node, int index)
        {
            DocumentElement2 noFill = node.SelectSingleNode(318772163, 620760580);
            DocumentElement2 noStroke = node.SelectSingleNode(318772163, 620760123, 620760580);

            DocumentElement2 strokeColor = node.SelectSingleNode(318772163, 620760123, 620761939);
            DocumentElement2 fillColor = node.SelectSingleNode(318772163, 620761939);
            DocumentElement2 size = node.FindChild(318772001);
            DocumentElement2 symbol = node.FindChild(318772388);
            if (noFill != null)
                pointNoFill[index] = true;
            if (noStroke != null)
                pointNoStroke[index] = true;
            if (strokeColor != null)
                pointStrokeColors[index] = style.ParseColor(strokeColor);
            if (fillColor != null)
                pointFillColors[index] = style.ParseColor(fillColor);
            if (size != null)
            {
                Int32 value = -1;
                // A failed parse leaves 0, which is stored. Because 0 is not above 0, the short
                // Draw overload still uses the shared size for that point.
                Int32.TryParse(size.Attributes[5856].ToString(), out value);
                if (value != -1)
                    pointSizes[index] = value;
            }
            if (symbol != null)
            {
                pointSymbols[index] = symbol.Attributes[5856].ToString();
            }
        }
        public void Draw(double x, double y, int pointIndex, int seriesIndex, Dalronia.Publisher.Output.GraphicsContext output, int seriesCount, int size)
        {
            this.output = output;
            int state = output.Save();
            // The style's shade for this series, used wherever no shared or point colour applies.
            ColorValue baseColor = style.GetVariedColor(seriesIndex, seriesCount);

            string shape;
            if (!hasSharedMarker)
                shape = style.GetShapeName(seriesIndex);
			else
				shape = "";
            // The per-point symbol always replaces the value chosen above. Without one, a shared
            // marker uses sharedSymbol unless it is empty, in which case the series shape is used.
            if ((shape = GetSymbol(pointIndex)) == null)
                shape = hasSharedMarker == true && sharedSymbol != "" ? sharedSymbol : style.GetShapeName(seriesIndex);
            // Fill and stroke stay on unless they are disabled for the whole series or for this
            // point.
            bool fill = true, stroke = true;
            if (!sharedFill || IsFillDisabled(pointIndex))
                fill = false;
            if (!sharedStroke || IsStrokeDisabled(pointIndex))
                stroke = false;
            // Shared colours take precedence over the style shade, and point colours, applied
            // below, take precedence over both.
            ColorValue strokeColor = sharedStrokeColor ?? baseColor;
            ColorValue fillColor = sharedFillColor ?? baseColor;
            int shapeIndex;
            // An unknown symbol name uses the series index as its shape position for the test
            // below.
            if (!shapeIndices.TryGetValue(shape, out shapeIndex))
                shapeIndex = seriesIndex;
            // When the fill is still the style shade, x, star and plus (positions 3, 4 and 6) are
            // drawn unfilled. This runs before point colours are applied, so a point fill colour
            // does not turn the fill back on.
            if (ReferenceEquals(fillColor, baseColor))
                if (shapeIndex % 9 == 3 || shapeIndex % 9 == 4 || shapeIndex % 9 == 6)
                    fill = false;
            if (GetStrokeColor(pointIndex) != null)
                strokeColor = GetStrokeColor(pointIndex);
            if (GetFillColor(pointIndex) != null)
                fillColor = GetFillColor(pointIndex);
            DrawShape(x, y,
                  size, shape, strokeColor, fillColor, fill, stroke);

            output.RestoreTo(state);
        }
        /// <summary>
        /// Uses the point's size when above 0, and otherwise the shared size.
        /// </summary>
        public void Draw(double x, double y, int pointIndex, int seriesIndex, Dalronia.Publisher.Output.GraphicsContext output, int seriesCount)
        {
            Draw(x, y, pointIndex, seriesIndex, output, seriesCount, GetSize(pointIndex) > 0 ? GetSize(pointIndex) : sharedSize);
        }
    }
}
