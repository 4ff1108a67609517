/*
 * Works out where a chart's plot rectangle sits on the output page and holds the axis elements
 * found under the plot node. The constructor order matters. LoadElements runs first because
 * ComputeRatios takes space off for each visible axis element. The ratios then go with the layout
 * node into ConnectorGeometry.GetConnectorBounds, and ScaleToPage turns the resulting fractions
 * into page units. Draw and DrawForeground paint the background and the elements' start and end
 * parts, each inside a saved graphics state. Origin and Bounds turn the bottom-based offset into
 * top-down page coordinates.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Output;
using Dalronia.Xml;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
    internal class PlotContext
    {
        private List<ChartSeries> rows;
        private GraphicsContext output;
        private MarkerStyle markerStyle;
        private SeriesOptions options;
        private double topRatio;
        private double leftRatio;
        private double heightRatio;
        private double widthRatio;
        private double bottom;
        private double left;
        private double height;
        private double width;
        /// <summary>
        /// Axis elements are keyed by Name, so a later child with the same name replaces an earlier
        /// one.
        /// </summary>
        private Dictionary<string, ShapeElement> elements;
        private DocumentElement2 node;

        public PlotContext(DocumentElement2 node, GraphicsContext output, List<ChartSeries> rows, Legend legend, MarkerStyle markerStyle)
        {
            elements = new Dictionary<string, ShapeElement>();
            Renderers = new List<SeriesRenderer>();
            this.node = node;
            this.rows = rows;
            this.output = output;
            this.markerStyle = markerStyle;
            // With no series, default options are used, so the ratio logic still has a kind,
            // placement and layout to test.
            options = rows.Count != 0 ? rows[0].Context : SeriesOptions.Default;
            LoadElements();
            ComputeRatios(legend);
            DocumentElement2 layout = node.FindChild(318770049);
            ReadLayout(layout);
            ScaleToPage();
        }

        private void LoadElements()
        {
            ShapeElement element;
            foreach (IXmlNode child in node.Children3)
            {
                element = null;
                // Children are chosen by their local-name code. Children with any other code
                // produce no element.
                switch (child.Name.LocalName.Code)
                {
                    case 740:
                    case 1367:
                        element = new AxisRenderer(child as DocumentElement2, this);
                        break;
                    case 5858:
                        element = new RadarAxis(child as DocumentElement2, this);
                        break;
                    case 4703:
                        element = new ValueAxisElement(child as DocumentElement2, this);
                        break;
                }
                if (element != null)
                {
                    elements[element.Name] = element;
                }
            }
        }

        private void ReadLayout(DocumentElement2 layout)
        {
            ConnectorGeometry.GetConnectorBounds(layout, out left, out bottom, out width, out height, leftRatio, topRatio, widthRatio, heightRatio);
        }

        private void ScaleToPage()
        {
            // Negative offsets are clamped to zero before the fractions are multiplied by the page
            // box. Width and height are not clamped.
            left = Math.Max(left, 0d);
            bottom = Math.Max(bottom, 0d);
            width *= output.BBox.Width;
            height *= output.BBox.Height;
            left *= output.BBox.Width;
            bottom *= output.BBox.Height;
        }

        private void ComputeRatios(Legend legend)
        {
            // The ratios start as the whole page and are narrowed step by step.
            topRatio = 0d;
            leftRatio = 0d;
            heightRatio = 1d;
            widthRatio = 1d;
            double margin = 0.05;
            // For this kind with default placement, fixed ratios and a smaller margin are used.
            // The left ratio is either 0.2 or centers the 0.45 width, which gives 0.275 before the
            // margin is added.
            if (options.Kind == StyleKind.Axis && options.Placement == PaintMode.Default)
            {
                margin = 0.005;
                heightRatio = 0.8;
                widthRatio = 0.45;
                topRatio = 0.166666;
                if (!legend.Enabled)
                {
                    leftRatio = 0.2;
                }
                else
                {
                    leftRatio = (1d - widthRatio) / 2d;
                }
            }
            else if (legend.Enabled)
            {
                topRatio = 0d;
                leftRatio = 0d;
                widthRatio = 1d;
                heightRatio = 1d;
            }
            else
            {
                // In this branch, the legend's size as a fraction of the page box is taken off the
                // side it sits on.
                switch (legend.Position)
                {
                    case Side.TopRight:
                        topRatio = legend.Height / output.BBox.Height;
                        heightRatio -= legend.Height / output.BBox.Height;
                        widthRatio -= legend.Width / output.BBox.Width;
                        break;
                    case Side.Bottom:
                        heightRatio -= legend.Height / output.BBox.Height;
                        break;
                    case Side.Left:
                        leftRatio = legend.Width / output.BBox.Width;
                        widthRatio -= legend.Width / output.BBox.Width;
                        break;
                    case Side.Top:
                        topRatio = legend.Height / output.BBox.Height;
                        heightRatio -= legend.Height / output.BBox.Height;
                        break;
                    default:
                        widthRatio -= legend.Width / output.BBox.Width;
                        break;
                }
            }
            // The margin is applied last, twice to the height. For example, with the legend at
            // Bottom, 50 high on a 500-high page, the height ratio of 0.9 becomes 0.8, while left
            // and top become 0.05 and width becomes 0.95.
            leftRatio += margin;
            topRatio += margin;
            widthRatio -= margin;
            heightRatio -= 2d * margin;
            // Non-default placement replaces the height ratio outright, discarding the legend and
            // margin adjustments made so far.
            if (options.Placement != PaintMode.Default)
            {
                heightRatio = 0.8;
            }
            // Percent layout takes one more margin off the left.
            if (options.Layout == ValueMode.Percent)
            {
                leftRatio += margin;
                widthRatio -= margin;
            }
            // Each visible axis element costs one more margin along its side. Top and bottom take
            // it from the height, left and right from the width, and hidden elements cost nothing.
            foreach (ShapeElement element in elements.Values)
            {
                if (!element.IsHidden)
                {
                    switch (element.Position)
                    {
                        case "t":
                        case "b":
                            heightRatio -= margin;
                            break;
                        case "l":
                        case "r":
                            widthRatio -= margin;
                            break;
                    }
                }
            }
        }

        public void Draw()
        {
            int state = output.Save();
            // The background is painted over Bounds, with white passed as the fallback color,
            // before the element start parts.
            ChartUtil.ApplyFillAndStroke(output, Bounds, node, markerStyle, new ColorValue(SRgbColorSpace.Instance, new double[] { 1d, 1d, 1d }), null);
            foreach (ShapeElement element in elements.Values)
            {
                element.WriteStart(output);
            }
            output.RestoreTo(state);
        }

        public void DrawForeground()
        {
            int state = output.Save();
            foreach (ShapeElement element in elements.Values)
            {
                element.WriteEnd(output);
            }
            output.RestoreTo(state);
        }

        public ShapeElement FindElement(string name)
        {
            ShapeElement element;
            if (elements.TryGetValue(name, out element))
            {
                return element;
            }
            return null;
        }

        public double Width
        {
            get { return width; }
        }

        public double Height
        {
            get { return height; }
        }

        public Vector2D Origin
        {
            // Page y is measured downward. On a page 600 high, with bottom 50 and height 400, the
            // plot's top edge is at 150.
            get { return new Vector2D(left, output.BBox.Height - bottom - height); }
        }

        public BoundingRect Bounds
        {
            // Uses the same conversion as Origin and gives the plot's corners in page coordinates.
            get { return new BoundingRect(left, output.BBox.Height - bottom - height, left + width, output.BBox.Height - bottom); }
        }

        public MarkerStyle Options
        {
            get { return markerStyle; }
        }

        /// <summary>
        /// The constructor creates this as an empty list, and nothing in this class adds to it.
        /// </summary>
        public List<SeriesRenderer> Renderers
        {
            get;
            set;
        }
    }
}
