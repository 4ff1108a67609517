/*
 * Builds and draws a chart legend. The legend node supplies the enabled flag, the side, and the
 * indices of entries to skip. Labels are collected either per series or, for one visible Axis-kind
 * series, per data point. They are measured to get a relative size and position inside the
 * output's bounding box. ReadLayout may then replace that, and ToAbsolute scales the result to box
 * units. The constructor's order matters: skipped indices must exist before CollectLabels, and
 * position must be read before ComputeSize. Draw later stacks each entry's symbol and wrapped
 * label from the top of that rectangle downward.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Diagrams.Import;
using Dalronia.Publisher.Output;
using Dalronia.Text;
using Dalronia.Xml;
using Dalronia.Publishing;
namespace Dalronia.Charting.Layout
{

    class Legend
    {
        const double MarkerSize = 5;
        /// <summary>
        /// Width of the line sample drawn for line, column, area and bar series that are neither
        /// overlays nor Filled.
        /// </summary>
        const double LineSampleWidth = 3 * 4;
        const double SymbolSize = 1 * 5;
        const double SymbolGap = 1 * 5;

        GraphicsContext output;
        List<ChartSeries> series;

        /// <summary>
        /// True when a visibility node is present and its value is not off/0/false; forced true
        /// when there is no legend node.
        /// </summary>
        bool enabled;

        #region valid values
        /// <summary>
        /// Absolute rectangle, with top measured down from the top of the output box; Draw flips it
        /// to bottom-up coordinates.
        /// </summary>
        double top;
        double left;
        double height;
        double width;
        #endregion

        /// <summary>
        /// The same rectangle as fractions of the output box, filled in by ComputeSize.
        /// </summary>
        double relLeft;
        double relTop;
        double relWidth;
        double relHeight;

        double symbolWidth;

        /// <summary>
        /// Set only when there is no legend node, in which case Draw returns at once.
        /// </summary>
        bool hidden = false;
        /// <summary>
        /// True for a single visible Axis-kind series, giving one legend entry per data point
        /// instead of per series.
        /// </summary>
        bool perPoint = false;

        List<string> labels;
        #region skipped legend values
        /// <summary>
        /// Point indices in per-point mode; otherwise compared against each series' SeriesOrder.
        /// </summary>
        List<int> skipped;
        #endregion

        /// <summary>
        /// Stays unchanged when no position node or attribute is found; values the layout switch
        /// does not name fall into its Right branch.
        /// </summary>
        Side position;
        int seriesCount;
        DocumentElement2 node;

        /// <summary>
        /// Horizontal space reserved before the label text: with a 12-wide line sample it is 12 + 5
        /// + 5 = 22.
        /// </summary>
        double LabelOffset
        {
            get { return symbolWidth + SymbolSize + SymbolGap; }
        }

        public Legend(DocumentElement2 legendNode, GraphicsContext output, List<ChartSeries> series)
        {
            this.output = output;
            this.series = series;
            node = legendNode;

            skipped = new List<int>();
            labels = new List<string>();
            seriesCount = ShapeHelper.CountVisibleSiblings(legendNode);
            // Reads series[0] unconditionally, so the series list must not be empty.
            perPoint = seriesCount == 1 && series[0].Context.Kind == StyleKind.Axis;
            symbolWidth = SymbolSize;

            DocumentElement2 child;
            if (legendNode != null)
            {
                if ((child = legendNode.FindChild(318770972)) != null)
                    ReadEnabled(child);
            }

            if (legendNode != null)
            {
                if ((child = legendNode.FindChild(318770109)) != null)
                    ReadPosition(child);
            }

            if (legendNode != null)
                ReadSkippedEntries(legendNode);

            CollectLabels();

            ComputeSize();

            if (legendNode != null)
            {
                DocumentElement2 layoutNode = legendNode.FindChild(318770049);
                ReadLayout(layoutNode);
            }

            // Without a legend node ReadLayout never runs, so the absolute rectangle stays at
            // zero; hidden then keeps Draw from using it.
            ToAbsolute();

            if (legendNode == null)
            {
                enabled = true;
                hidden = true;
            }
        }

        /// <summary>
        /// The node's presence alone enables the legend. An attribute value of off, 0 or false, in
        /// any case, disables it; any other value or no attribute leaves it enabled.
        /// </summary>
        void ReadEnabled(DocumentElement2 visibilityNode)
        {
            if (visibilityNode != null)
                enabled = true;

            if (visibilityNode != null && visibilityNode.Attributes[5856] != null)
            {
                string value = visibilityNode.Attributes[5856].ToString().ToLower();
                switch (value)
                {
                    case "on":
                    case "1":
                    case "true":
                        break;

                    case "off":
                    case "0":
                    case "false":
                        enabled = false;
                        return;

                    default:
                        break;
                }

                enabled = true;
            }
        }

        /// <summary>
        /// For each child element with the given name id, one sub-element must hold an integer
        /// index and another a flag. The index is skipped only when the flag is exactly 1, on or
        /// true, compared case-sensitively, unlike ReadEnabled. Unparseable indices are ignored.
        /// </summary>
        void ReadSkippedEntries(DocumentElement2 legendNode)
        {
            foreach (IXmlNode child in legendNode.Children3)
            {
                DocumentElement2 item = child as DocumentElement2;
                if (item != null && item.NameId == 3002)
                {
                    DocumentElement2 entry = item.FindChild(318769731);
                    if (entry != null && entry.Attributes[5856] != null)
                    {
                        int result;
                        if (int.TryParse(entry.Attributes[5856].ToString(), out result))
                        {
                            entry = item.FindChild(318768570);
                            if (entry != null && entry.Attributes[5856] != null)
                            {
                                string flag = entry.Attributes[5856].ToString();
                                if (flag == "1" || flag == "on" || flag == "true")
                                    skipped.Add(result);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the codes b, l, r, t and tr to sides; any other code becomes Right, and a missing
        /// attribute leaves position unchanged.
        /// </summary>
        void ReadPosition(DocumentElement2 positionNode)
        {
            if (positionNode != null && positionNode.Attributes[5856] != null)
            {
                string value = positionNode.Attributes[5856].ToString().ToLower();
                switch (value)
                {
                    case "b":
                        position = Side.Bottom;
                        break;

                    case "l":
                        position = Side.Left;
                        break;

                    case "r":
                        position = Side.Right;
                        break;

                    case "t":
                        position = Side.Top;
                        break;

                    case "tr":
                        position = Side.TopRight;
                        break;

                    default:
                        position = Side.Right;
                        break;
                }
            }
        }

        void ReadLayout(DocumentElement2 layoutNode)
        {
            // The relative values computed by ComputeSize are passed in alongside the out
            // parameters that receive the final fractions.
            ConnectorGeometry.GetConnectorBounds(layoutNode, out left, out top, out width, out height,
                relLeft, relTop, relWidth, relHeight);
        }

        void ToAbsolute()
        {
            // Negative offsets are clamped to 0 before the fractions are scaled: left 0.87 on a
            // 500-wide box becomes 435.
            left = Math.Max(left, 0);
            top = Math.Max(top, 0);

            width *= output.BBox.Width;
            height *= output.BBox.Height;
            left *= output.BBox.Width;
            top *= output.BBox.Height;
        }

        void ComputeSize()
        {
            // regular legend values
            relLeft = 0.5;
            relTop = 0.5;
            relHeight = 0.3;
            relWidth = 0.1;

            #region cal legend size
            // A whole label widens the legend only when its fraction is under 0.25, but every
            // single word can widen it. The final width is capped at 0.3. With a 400 box, offset
            // 22 and a 150-wide label, 172/400 = 0.43 is ignored, while a 58-wide word still gives
            // 0.2.
            double ratio = 0;
            foreach (string cat in labels)
            {
                SizeF size = ShapeHelper.MeasureText(cat, series[0].Context.FontFamily, series[0].Context.FontSize);
                ratio = (size.Width + LabelOffset) / output.BBox.Width;
                if (ratio < 0.25)
                    relWidth = Math.Max(relWidth, ratio);

                string[] words = cat.Split(' ');
                foreach (string word in words)
                    relWidth = Math.Max(relWidth, (ShapeHelper.MeasureText(word, series[0].Context.FontFamily, series[0].Context.FontSize).Width + LabelOffset) / output.BBox.Width);
            }
            relWidth = Math.Min(relWidth, 0.3);

            relHeight = 0;
            foreach (string cat in labels)
            {
                SizeF size = new SizeF(0, 0);
                int i = 0;
                double lines = 0;
                string word;
                // Greedy wrap, one character at a time, against relWidth; each produced line adds
                // its measured height as a fraction of the box.
                for (string word_out = cat; i < word_out.Length;)
                {
                    word = "";
                    if (i < word_out.Length && word_out[i] == ' ')
                        i = i + 1;
                    while (i < word_out.Length)
                    {
                        size = ShapeHelper.MeasureText(word + word_out[i], series[0].Context.FontFamily, series[0].Context.FontSize);
                        if ((size.Width + LabelOffset) / output.BBox.Width > relWidth)
                            break;
                        word += word_out[i++];
                    }

                    // Stops when not even one character fits, so such a label counts only the
                    // minimum single-line height below.
                    if (word == "")
                        break;

                    lines += size.Height / output.BBox.Height;
                }

                // Each label takes at least one line's height, measured from a single character;
                // the total height is capped at 0.5.
                relHeight += Math.Max(lines, ShapeHelper.MeasureText("z", series[0].Context.FontFamily, series[0].Context.FontSize).Height / output.BBox.Height);
            }
            relHeight = Math.Min(relHeight, 0.5);

            // Places the rectangle against the chosen side with a 0.03 margin, centred along the
            // other axis except for TopRight.
            switch (position)
            {
                case Side.Bottom:
                    relLeft = 0.5 - relWidth / 2;
                    relTop = 1 - relHeight - 0.03;
                    break;

                case Side.Left:
                    relLeft = 0.03;
                    relTop = 0.5 - relHeight / 2;
                    break;

                case Side.Right:
                default:
                    relLeft = 1 - relWidth - 0.03;
                    relTop = 0.5 - relHeight / 2;
                    break;

                case Side.Top:
                    relTop = 0.03;
                    relLeft = 0.5 - relWidth / 2;
                    break;

                case Side.TopRight:
                    relLeft = 1 - relWidth - 0.03;
                    relTop = 0.03;
                    break;
            }

            #endregion
        }

        void CollectLabels()
        {
            // The symbol width ends up set by the last series that is not skipped: line-like kinds
            // give 12, other kinds give 5, and overlay or Filled line-like series leave it
            // unchanged.
            foreach (ChartSeries item in series)
            {
                switch (item.Context.Kind)
                {
                    case StyleKind.Line:
                    case StyleKind.Column:
                    case StyleKind.Area:
                    case StyleKind.Bar2:
                        if (item.HasOverlay || item.Context.Grouping == AlignMode.Filled)
                            continue;

                        symbolWidth = Math.Max(LineSampleWidth, LineSampleWidth);
                        break;

                    default:
                        symbolWidth = Math.Max(SymbolSize, SymbolSize);
                        break;
                }
            }

            if (perPoint)
            {
                // Per-point labels run over indices 0 to MaxIndex inclusive and leave out null
                // labels and skipped indices.
                for (int i = 0; i <= series[0].MaxIndex; i++)
                    if (series[0].GetLabel(i) != null && !skipped.Contains(i))
                        labels.Add(series[0].GetLabel(i));
            }
            else
            {
                foreach (ChartSeries ser in series)
                    if (!skipped.Contains(ser.SeriesOrder))
                        labels.Add(ser.Text);
            }

        }

        /// <summary>
        /// Makes Draw walk the entries from last to first when there is one visible series in
        /// Percent or Stacked layout.
        /// </summary>
        bool IsReversed()
        {
            return seriesCount == 1 && (series[0].Context.Layout == ValueMode.Percent || series[0].Context.Layout == ValueMode.Stacked);
        }

        public void Draw()
        {
            if (hidden)
                return;

            if (labels.Count == 0)
                return;

            int i;
            int start;
            double step = labels.Count;
            int drawn = 0;

            start = output.Save();
            // Converts to bottom-up coordinates: with box height 600, top 100 and height 150, the
            // clip spans y 350 to 500, and drawing starts at 500.
            BoundingRect cliprect = new BoundingRect(left, output.BBox.Height - top - height, left + width, output.BBox.Height - top);

            double y = cliprect.Top;
            double x = cliprect.Left + SymbolSize;

            // j is the last entry index: MaxIndex in per-point mode, otherwise the last series.
            for (int j = perPoint ? series[0].MaxIndex : series.Count - 1, i2 = 0; i2 <= j; ++i2)
            {
                SeriesOptions legend = perPoint ? series[0].Context : series[i2].Context;

                int idx = i2;
                if (IsReversed())
                    idx = j - i2;

                // Series entries are skipped by SeriesOrder; Axis entries are skipped by point
                // index or when they have no label.
                if (legend.Kind != StyleKind.Axis && skipped.Contains(series[idx].SeriesOrder))
                    continue;

                if (legend.Kind == StyleKind.Axis && (skipped.Contains(idx) || series[0].GetLabel(idx) == null))
                    continue;

                // Once a symbol would fall below the rectangle, y no longer changes, so every
                // later entry is skipped as well.
                if (y - SymbolSize < cliprect.Bottom)
                    continue;

                switch (legend.Kind)
                {
                    case StyleKind.Line:
                    case StyleKind.Column:
                    case StyleKind.Area:
                    case StyleKind.Bar2:
                        // Filled line-like series get a swatch; a series colour overrides the
                        // varied palette colour.
                        if (legend.Grouping == AlignMode.Filled)
                        {
                            output.Rect(x, y, x + symbolWidth, y + SymbolSize);
                            output.SetFillColor(series[idx].Style.GetVariedColor(series[idx].SeriesOrder, series.Count));
                            if (series[idx].Color != null)
                                output.SetFillColor(series[idx].Color);
                            output.FillPath();

                            break;
                        }

                        // Overlay series get no line sample, but the marker below is still drawn
                        // at the sample's centre.
                        if (!series[idx].HasOverlay)
                        {
                            output.MoveTo(x, y + SymbolSize / 2);
                            output.SetPosition(x + symbolWidth, y + SymbolSize / 2);
                            output.SetLineWidth(1.5);
                            output.SetJoinStyle(Dalronia.Drawing.LineCap2.Round);
                            output.SetStrokeColor(series[idx].Style.GetVariedColor(series[idx].SeriesOrder, series.Count));
                            if (series[idx].LineColor != null)
                                output.SetStrokeColor(series[idx].LineColor);
                            output.StrokePath();
                        }

                        series[idx].PointFormats.Draw(x + symbolWidth / 2, y + SymbolSize / 2, 0, idx, output, series.Count, 5);
                        break;

                    case StyleKind.Axis:
                        output.Rect(x, y, x + symbolWidth, y + SymbolSize);
                        // Colour precedence in per-point mode: varied palette by index, then the
                        // series colour, then that point's own colour.
                        if (perPoint)
                        {
                            output.SetFillColor(series[0].Style.GetVariedColor(idx, series[0].MaxIndex));
                            if (series[0].Color != null)
                                output.SetFillColor(series[0].Color);
                            if (series[0].GetPointColor(idx) != null)
                                output.SetFillColor(series[0].GetPointColor(idx));
                        }
                        else
                        {
                            output.SetFillColor(series[idx].Style.GetVariedColor(series[idx].SeriesOrder, series.Count));
                            if (series[idx].Color != null)
                                output.SetFillColor(series[idx].Color);
                        }
                        output.FillPath();
                        break;

                    case StyleKind.Dot:
                        output.Circle(x + SymbolSize / 2, y + SymbolSize / 2, SymbolSize / 2);
                        output.SetFillColor(series[idx].Style.GetVariedColor(series[idx].SeriesOrder, series.Count));
                        if (series[idx].Color != null)
                            output.SetFillColor(series[idx].Color);
                        output.FillPath();
                        break;

                    // Unknown kinds draw no symbol, but their label text is still laid out below.
                    case StyleKind.Unknown:
                        break;

                    default:
                        output.Rect(x, y, x + symbolWidth, y + SymbolSize);
                        output.SetFillColor(series[idx].Style.GetVariedColor(series[idx].SeriesOrder, series.Count));
                        if (series[idx].Color != null)
                            output.SetFillColor(series[idx].Color);
                        output.FillPath();
                        break;
                }

                // The text fill is reset to an sRGB colour built from a zeroed three-component
                // array, so symbol colours do not carry over to the label.
                output.SetFillColor(new Dalronia.Drawing.Colors.ColorValue(SRgbColorSpace.Instance, new double[3]));

                TextShaper text = new TextShaper();
                // The text style always comes from the first series, while line widths are
                // measured with the current entry's font.
                TextStyle layout = series[0].Context.TextFormat;
                string tmp = perPoint ? series[0].GetLabel(idx) : series[idx].Text;
                // Greedy wrap against the clip's right edge, starting at the text's x. Each line
                // is drawn at y, and y then drops by that line's height.
                for (i = 0; i < tmp.Length;)
                {
                    string word = "";
                    if (i < tmp.Length && tmp[i] == ' ')
                        ++i;
                    while (i < tmp.Length)
                    {
                        SizeF s = ShapeHelper.MeasureText(word + tmp[i], legend.FontFamily, legend.FontSize);
                        if (s.Width + x + symbolWidth + SymbolSize > cliprect.Right)
                            break;
                        word += tmp[i++];
                    }

                    // Ends wrapping when nothing fits or y is already below the rectangle.
                    if (word == "" || y < cliprect.Bottom)
                        break;

                    TextCursor first;
                    TextCursor last;
                    // The cursors around the appended word let the TextSpan cover just this line.
                    first = text.LastNode;
                    text.AppendText(word, layout);
                    last = text.LastNode;
                    SizeF size = ShapeHelper.MeasureText(word, legend.FontFamily, legend.FontSize);

                    output.ShowTextAt(new TextSpan(first, last), x + symbolWidth + SymbolSize, y, TextAlignment.Left);
                    text.BuildLayout(0, false, output.Resources.FontManager);

                    y -= size.Height;
                }

                // Moves y to an even slot when that is lower: with height 150 and 3 labels the
                // slots are top − 50 and top − 100. A label that wrapped past its slot keeps the
                // lower y.
                y = Math.Min(y, cliprect.Top - ++drawn * height / step);
            }

            output.RestoreTo(start);
        }

        public bool Enabled
        {
            get { return enabled; }
        }

        public Side Position
        {
            get { return position; }
        }

        public double Top
        {
            get { return top; }
        }

        public double Left
        {
            get { return left; }
        }

        public double Height
        {
            get { return height; }
        }

        public double Width
        {
            get { return width; }
        }
    }
}
