using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.SelneRel.SwissMap.DataModel;
using OxyPlot;

namespace LorroTia.SelneRel.SwissMap
{
    public static class SvgHelper
    {
        #region Public

        public static string CreateSvgFromMap(Map map, int width, int height, Func<Map, Boundary> getBoundary = null)
        {
            if (map == null)
            {
                return null;
            }

            // A caller-supplied boundary replaces the one computed from all coordinates, for
            // example to zoom onto part of the map.
            Boundary boundary = getBoundary != null ? getBoundary(map) : GetMapBoundary(map);

            int svgHeight = height - COPYRIGHT_HEIGHT;
            
            string mapSvg = GetMapSvg(map, width, svgHeight, boundary);
            string svgCopyright = GetCopyrightSvg(map, width, svgHeight);
            string svgWrapperBeginTag = GetSvgWrapper(width, height);

            StringBuilder svgBuilder = new StringBuilder();
            // The wrapper has neither "/>" nor ">" at its end, so CLOSE_TAG must follow it before
            // any child content is appended.
            svgBuilder.Append(svgWrapperBeginTag);
            svgBuilder.Append(CLOSE_TAG);
            svgBuilder.Append(mapSvg);
            svgBuilder.Append(svgCopyright);
            svgBuilder.Append(SVG_END_TAG);

            return svgBuilder.ToString();
        }

        /// <summary>
        /// Same as CreateSvgFromMap, plus a vertical gradient legend. The legend's top is labelled
        /// with "- delta" in lessColor, its middle with referenceValue in neutralColor, and its
        /// bottom with "+ delta" in moreColor.
        /// </summary>
        public static string CreateSvgFromMapWithLegend(Map map, int width, int height, decimal referenceValue, decimal delta, Color lessColor, Color moreColor, Color neutralColor, Func<Map, Boundary> getBoundary = null)
        {
            if (map == null)
            {
                return null;
            }

            Boundary boundary = getBoundary != null ? getBoundary(map) : GetMapBoundary(map);

            int svgHeight = height - COPYRIGHT_HEIGHT;
            
            string mapSvg = GetMapSvg(map, width, svgHeight, boundary);
            string svgCopyright = GetCopyrightSvg(map, width, svgHeight);
            string legendSvg = GetLegendSvg(width, svgHeight, referenceValue, delta, lessColor, moreColor, neutralColor);
            string svgWrapperBeginTag = GetSvgWrapper(width, height);

            StringBuilder svgBuilder = new StringBuilder();
            svgBuilder.Append(svgWrapperBeginTag);
            svgBuilder.Append(CLOSE_TAG);
            svgBuilder.Append(mapSvg);
            // The legend is appended after the map, so it is painted on top of the polygons in its
            // corner.
            svgBuilder.Append(legendSvg);
            svgBuilder.Append(svgCopyright);
            svgBuilder.Append(SVG_END_TAG);

            return svgBuilder.ToString();
        }

        #endregion

        #region Private

        /// <summary>
        /// Builds its own svg element as large as the map area, holding a gradient bar and a white
        /// background box that stretches left to fit the labels. Example with width 800 and height
        /// 390: the bar is 12 × 117 at x = 778, y = 10.
        /// </summary>
        private static string GetLegendSvg(int width, int height, decimal referenceValue, decimal delta, Color lessColor, Color moreColor, Color neutralColor)
        {
            double legendWidth = width * LEGEND_SCALE_SVG_WIDTH_RATIO;
            double legendHeight = height * LEGEND_SCALE_SVG_HEIGHT_RATIO;
            const int legendY = LEGEND_MARGIN;
            double legendX = width - legendWidth - LEGEND_MARGIN;
            // "n0" uses the current culture, so group separators vary; for example, 1500 gives
            // "1,500" under en-US. The labels' lengths feed the background width.
            string referenceValueString = string.Format("{0:n0}", referenceValue);
            string deltaString = string.Format("{0:n0}", delta);
            int longestValueLength = Math.Max(deltaString.Length, referenceValueString.Length);
            // The product longestValueLength × 10 / 2 is integer arithmetic, about half a font
            // size per character. Example: a 12-wide bar and 5 characters give 24 + 10 + 25 = 59.
            double backgroundWidth = legendWidth*LEGEND_SCALE_BACKGROUND_RATIO + LEGEND_MARGIN + longestValueLength * LEGEND_FONT_SIZE / 2;
            double backgroundHeight = legendHeight + LEGEND_MARGIN;
            // The right edge stays 5 past the bar (778 + 5 − 47 = 736, and 736 + 59 = 795), so the
            // extra width grows to the left, under the labels.
            double backgroundX = legendX + LEGEND_PADDING - (backgroundWidth - legendWidth);
            const int backgroundY = legendY - LEGEND_PADDING;

            // The gradient runs top to bottom: lessColor at 0%, neutralColor at 50% and moreColor
            // at 100%. The bar's fill refers to it by the id LEGEND_GRADIENT_ID.
            string gradient = string.Format(LEGEND_GRADIENT_STRING_FORMAT, LEGEND_GRADIENT_ID, GetRgbColorString(lessColor), GetRgbColorString(neutralColor), GetRgbColorString(moreColor));
            string background = string.Format(CultureInfo.InvariantCulture, LEGEND_RECT_STRING_FORMAT, backgroundX, backgroundY, backgroundWidth, backgroundHeight, GetRgbColorString(LegendBackgroundColor), LEGEND_STROKE_WIDTH, GetRgbColorString(LegendStrokeColor));
            string rect = string.Format(CultureInfo.InvariantCulture, LEGEND_RECT_STRING_FORMAT, legendX, legendY, legendWidth, legendHeight, string.Format(SVG_URL_REFERENCE_FORMAT, LEGEND_GRADIENT_ID), LEGEND_STROKE_WIDTH, GetRgbColorString(LegendStrokeColor));
            // Labels are right-anchored 5 units left of the bar and hang below their y value. In
            // the example they sit at y 15, 68.5 and 122.
            string lessText = string.Format(CultureInfo.InvariantCulture, LEGEND_TEXT_STRING_FORMAT, legendX - LEGEND_PADDING, legendY + LEGEND_PADDING, LEGEND_FONT_SIZE, LEGEND_FONT_WEIGHT, "- " + deltaString);
            string neutralText = string.Format(CultureInfo.InvariantCulture, LEGEND_TEXT_STRING_FORMAT, legendX - LEGEND_PADDING, legendY + legendHeight / 2, LEGEND_FONT_SIZE, LEGEND_FONT_WEIGHT, referenceValueString ?? "" );
            string moreText = string.Format(CultureInfo.InvariantCulture, LEGEND_TEXT_STRING_FORMAT, legendX - LEGEND_PADDING, legendY + legendHeight - LEGEND_PADDING, LEGEND_FONT_SIZE, LEGEND_FONT_WEIGHT, "+ " + deltaString);
            string svgContent = gradient + background + rect + lessText + neutralText + moreText;

            return String.Format(LEGEND_STRING_FORMAT, width, height, svgContent);
        }

        /// <summary>
        /// The empty SvgWriter document is disposed, which yields a self-closing root. Cutting at
        /// the first "/&gt;" leaves "&lt;svg" with its attributes still open. If the output holds
        /// no "/&gt;", IndexOf returns −1 and Remove throws ArgumentOutOfRangeException.
        /// </summary>
        private static string GetSvgWrapper(int width, int height)
        {
            MemoryStream svgMemoryStream = new MemoryStream();
            using (SvgWriter svgWriter = new SvgWriter(svgMemoryStream, width, height, false))
            {
                svgWriter.Flush();
            }

            string svgWrapper = GetSvgStringFromStream(svgMemoryStream);
            int endIndex = svgWrapper.IndexOf(END_TAG, StringComparison.Ordinal);
            string svgWrapperBeginTag = svgWrapper.Remove(endIndex);

            return svgWrapperBeginTag;
        }

        private static string GetCopyrightSvg(Map map, int width, int svgHeight)
        {
            MemoryStream svgMemoryStream = new MemoryStream();
            using (SvgWriter svgWriter = new SvgWriter(svgMemoryStream, width, COPYRIGHT_HEIGHT, false))
            {
                const double copyrightSizeFactor = 0.8;
                const double copyrightHeight = COPYRIGHT_HEIGHT;

                // Font size is 8 (10 × 0.8), and the text's top edge is placed at y = 10 − 4 = 6.
                double styleSize = copyrightHeight * copyrightSizeFactor;
                double startY = copyrightHeight - styleSize/2;

                unchecked
                {
                    svgWriter.WriteText(new ScreenPoint(0, startY), map.Copyright, StyleFontColor, null, styleSize, 400, 0,
                        HorizontalAlignment.Left, VerticalAlignment.Top);
                }
                svgWriter.Flush();
            }

            string svgCopyrightStartTag = GetSvgStringFromStream(svgMemoryStream);
            string transformation = GetTransformationString(0, svgHeight);
            // Index SVG_BEGIN_TAG.Length + 1 is 5, just past "<svg ". GetSvgStringFromStream
            // guarantees the string starts with "<svg", so the attributes land inside the root
            // tag.
            string svgCopyright = svgCopyrightStartTag.Insert(SVG_BEGIN_TAG.Length + 1, transformation);

            return svgCopyright;
        }

        /// <summary>
        /// Polygon coordinates are written unchanged as screen points. The viewBox inserted
        /// afterwards maps the boundary onto the width × svgHeight viewport, so no projection
        /// happens here.
        /// </summary>
        private static string GetMapSvg(Map map, int width, int svgHeight, Boundary boundary)
        {
            MemoryStream svgMemoryStream = new MemoryStream();
            using (SvgWriter svgWriter = new SvgWriter(svgMemoryStream, width, svgHeight, false))
            {
                // Layers go in ascending ZIndex, and SVG paints later elements over earlier ones,
                // so higher ZIndex layers appear on top.
                foreach (IMapLayer layer in map.Layers.OrderBy(l => l.ZIndex))
                {
                    foreach (IMapFeature featue in layer.Features)
                    {
                        foreach (IPolygon geometry in featue.Geometry)
                        {
                            var points = new List<ScreenPoint>();
                            foreach (var geometryCoordinate in geometry.Coordinates)
                            {
                                points.Add(new ScreenPoint(geometryCoordinate.X, geometryCoordinate.Y));
                            }

                            string styleString = GetSvgStyleString(featue.FeatureStyle.Background, featue.FeatureStyle.Stroke, featue.FeatureStyle.StrokeThickness);
                            svgWriter.WritePolygon(points, styleString, EdgeRenderingMode.PreferGeometricAccuracy);
                        }
                    }
                }

                svgWriter.Flush();
            }

            string svgContent = GetSvgStringFromStream(svgMemoryStream);
            string viewBoxAndAspectRation = GetViewBoxAndAspectRationString(boundary);
            string mapSvg = svgContent.Insert(SVG_BEGIN_TAG.Length + 1, viewBoxAndAspectRation);

            return mapSvg;
        }

        /// <summary>
        /// Decodes the stream as UTF-8 and drops everything before the first "&lt;svg", such as the
        /// XML declaration. ToArray still works after the writer's using block has ended.
        /// </summary>
        private static string GetSvgStringFromStream(MemoryStream svgMemoryStream)
        {
            string svgContent = Encoding.UTF8.GetString(svgMemoryStream.ToArray());
            svgContent = svgContent.Remove(0, svgContent.IndexOf(SVG_BEGIN_TAG, StringComparison.Ordinal));
            return svgContent;
        }

        /// <summary>
        /// Starting minima at double.MaxValue and maxima at double.MinValue lets the first
        /// coordinate replace them. With no layers or features, those extremes are returned. A
        /// feature with an empty Geometry or Coordinates makes LINQ Min/Max throw
        /// InvalidOperationException.
        /// </summary>
        private static Boundary GetMapBoundary(IMapData map)
        {
            const double minValue = double.MinValue;
            const double maxValue = double.MaxValue;
            double minX = maxValue, minY = maxValue, maxX = minValue, maxY = minValue;

            if (map != null)
            {
                foreach (IMapLayer mapLayer in map.Layers)
                {
                    foreach (IMapFeature mapLayerFeature in mapLayer.Features)
                    {
                        // The local minX/maxX gather the Y coordinates and minY/maxY gather the X
                        // coordinates. The constructor call therefore receives the X range first
                        // and the Y range second.
                        minX = Math.Min(minX, mapLayerFeature.Geometry.Min(g => g.Coordinates.Min(c => c.Y)));
                        maxX = Math.Max(maxX, mapLayerFeature.Geometry.Max(g => g.Coordinates.Max(c => c.Y)));
                        minY = Math.Min(minY, mapLayerFeature.Geometry.Min(g => g.Coordinates.Min(c => c.X)));
                        maxY = Math.Max(maxY, mapLayerFeature.Geometry.Max(g => g.Coordinates.Max(c => c.X)));
                    }
                }
            }

            return new Boundary(minY, maxY, minX, maxX);
        }

        /// <summary>
        /// Builds an inline style. Example: background rgb(10,20,30) with alpha 128, no stroke
        /// colour and width 0 gives
        /// "fill:rgb(10,20,30);fill-opacity:0.50;stroke:none;stroke-width:1". A null colour becomes
        /// "none".
        /// </summary>
        private static string GetSvgStyleString(Color? background, Color? strokeColor, double strokeWidth)
        {
            string backgroundString = background.HasValue ? GetRgbColorString(background.Value) : STYLE_COLOR_NONE;
            string fillOpacity = background.HasValue ? GetBackgroundOpacity(background.Value) : string.Empty;
            string fillKey = string.Concat($"{STYLE_FILL_KEY}:{backgroundString};", fillOpacity);

            string strokeColorString = strokeColor.HasValue ? GetRgbColorString(strokeColor.Value) : STYLE_COLOR_NONE;
            // A width of zero or less falls back to "stroke-width:1". This last entry has no
            // trailing semicolon.
            string strokeKey = fillKey + $"{STYLE_STROKE_KEY}:{strokeColorString};" + (strokeWidth > 0 ? $"{STYLE_STROKE_WIDTH_KEY}:{strokeWidth}" : "stroke-width:1");

            return strokeKey;
        }

        /// <summary>
        /// Alpha is dropped here. Only fills carry transparency, through GetBackgroundOpacity;
        /// legend colours are always opaque.
        /// </summary>
        private static string GetRgbColorString(Color color)
        {
            return $"{string.Format(STYLE_RGBA_FORMAT, color.R, color.G, color.B)}";
        }

        /// <summary>
        /// Fully opaque colours (A = 255) add no entry. Otherwise alpha is scaled to 0–1 with two
        /// decimals, for example 51 gives 0.20, formatted with the current culture.
        /// </summary>
        private static string GetBackgroundOpacity(Color backgroundColor)
        {
            if (backgroundColor.A < byte.MaxValue)
            {
                return $"{STYLE_FILL_OPACITY_KEY}:{backgroundColor.A/255.0:F2};";
            }

            return string.Empty;
        }

        /// <summary>
        /// Invariant formatting keeps "." as the decimal separator. Example: X 100–300 and Y 50–150
        /// give viewBox="100, 50, 200, 100". The trailing space separates the inserted text from
        /// the next attribute.
        /// </summary>
        private static string GetViewBoxAndAspectRationString(Boundary boundary)
        {
            return FormattableString.Invariant($"{PRESERVE_ASPECT_RATIO_ATTRIBUTE_KEY}=\"{PRESERVE_ASPECT_RATIO_VALUE}\" {VIEWBOX_ATTRIBUTE_KEY}=\"{boundary.MinX}, {boundary.MinY}, {boundary.MaxX - boundary.MinX}, {boundary.MaxY - boundary.MinY}\" ");
        }

        private static string GetTransformationString(int x, int y)
        {
            // The trailing space keeps the inserted attributes apart from the ones SvgWriter
            // wrote.
            return $"x=\"{x}\" y=\"{y}\" ";
        }

        #region Constant

        private const string STYLE_RGBA_FORMAT = "rgb({0},{1},{2})";

        private const string STYLE_FILL_KEY = "fill";
        private const string STYLE_FILL_OPACITY_KEY = "fill-opacity";
        private const string STYLE_STROKE_KEY = "stroke";
        private const string STYLE_STROKE_WIDTH_KEY = "stroke-width";
        private const string STYLE_COLOR_NONE = "none";

        private const string SVG_BEGIN_TAG = "<svg";
        private const string SVG_END_TAG = "</svg>";
        private const string SVG_URL_REFERENCE_FORMAT = "url(#{0})";

        /// <summary>
        /// Found by ordinal search in the empty root produced by GetSvgWrapper.
        /// </summary>
        private const string END_TAG = "/>";
        private const string CLOSE_TAG = ">";

        private const string PRESERVE_ASPECT_RATIO_ATTRIBUTE_KEY = "preserveAspectRatio";
        private const string PRESERVE_ASPECT_RATIO_VALUE = "xMidYMid";

        private const string VIEWBOX_ATTRIBUTE_KEY = "viewBox";

        private const double STYLE_FONT_SIZE_TO_VIEW_BOX_RATIO = 0.8;

        private static readonly OxyColor StyleFontColor = OxyColor.FromRgb(0, 0, 0);

        private const int COPYRIGHT_HEIGHT = 10;

        /// <summary>
        /// Width and height only, with no x or y, so the legend svg sits at the origin of the outer
        /// svg and covers the map area.
        /// </summary>
        private const string LEGEND_STRING_FORMAT = "<svg width=\"{0}\" height=\"{1}\" version=\"1.1\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" xmlns=\"http://www.w3.org/2000/svg\" >{2}</svg>";
        private const string LEGEND_TEXT_STRING_FORMAT = "<text dominant-baseline=\"hanging\" text-anchor=\"end\" transform=\"translate({0},{1})\" font-size=\"{2}\" font-weight=\"{3}\" fill=\"black\">{4}</text>";
        private const string LEGEND_GRADIENT_STRING_FORMAT = "<defs><linearGradient id =\"{0}\" x1=\"0%\" y1=\"0%\" x2=\"0%\" y2=\"100%\"><stop offset =\"0%\" style=\"stop-color:{1};stop-opacity:1\" /><stop offset =\"50%\" style=\"stop-color:{2};stop-opacity:1\" /><stop offset =\"100%\" style=\"stop-color:{3};stop-opacity:1\" /></linearGradient></defs>";
        private const string LEGEND_RECT_STRING_FORMAT = "<rect x =\"{0}\" y=\"{1}\" width=\"{2}\" height=\"{3}\" style=\"fill:{4};stroke-width:{5};stroke:{6}\" />";

        private const string LEGEND_GRADIENT_ID = "grad1";

        private const int LEGEND_STROKE_WIDTH = 1;

        private const int LEGEND_FONT_SIZE = 10;
        private const int LEGEND_FONT_WEIGHT = 3;
        private const int LEGEND_PADDING = 5;
        private const int LEGEND_MARGIN = 10;

        /// <summary>
        /// The bar is 1.5% of the width and 30% of the map-area height. The background is twice the
        /// bar's width plus margin and label room.
        /// </summary>
        private const double LEGEND_SCALE_SVG_WIDTH_RATIO = 0.015;
        private const double LEGEND_SCALE_SVG_HEIGHT_RATIO = 0.3;
        private const double LEGEND_SCALE_BACKGROUND_RATIO = 2;

        /// <summary>
        /// Used only through GetRgbColorString, so just the red, green and blue channels reach the
        /// SVG.
        /// </summary>
        private static readonly Color LegendStrokeColor = new Color(255, 0, 0, 0);
        private static readonly Color LegendBackgroundColor = new Color(255, 255, 255, 255);

        #endregion

        #endregion
    }
}
