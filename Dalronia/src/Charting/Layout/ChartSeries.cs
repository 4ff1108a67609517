/*
 * Loads one chart series from a document element and answers per-point lookups for layout. The
 * constructor reads four index-keyed value maps, labels, series order, title, colors, flags,
 * per-point overrides, a trendline and data label options, each from a fixed path of child codes,
 * and leaves defaults where a path is missing. The getters then return NaN, null, false or -1 for
 * indices with no entry. ResolveColor and ResolveFill layer a varied default color under
 * series-level and then point-level overrides.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Dalronia.Xml;
using Dalronia.Drawing.Colors;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
    internal class ChartSeries
    {
        private SeriesMarkers pointFormats;
        private ColorValue color;
        /// <summary>
        /// All four value maps are sparse and keyed by the point index read from each point
        /// element; an index with no parsed number has no entry.
        /// </summary>
        private Dictionary<int, double> values;
        private Dictionary<int, double> firstValues;
        private Dictionary<int, double> secondValues;
        private Dictionary<int, double> thirdValues;
        private Dictionary<int, int> pointGroups;
        private Dictionary<int, string> labels;
        private Dictionary<int, ColorValue> pointColors;
        private Dictionary<int, ColorValue> pointBorders;
        private Dictionary<int, bool> pointLabelFlags;
        private Dictionary<int, bool> pointMarkerFlags;
        private ColorValue lineColor;
        private MarkerStyle style;
        /// <summary>
        /// Highest index parsed into any of the four value maps. It starts at 0, so a series with
        /// no values still reports 0, and the loops over 0..MaxIndex run once.
        /// </summary>
        private int maxIndex;
        private int seriesOrder;
        private int groupIndex;
        private bool hasMarkers;
        private bool hasOverlay;
        private bool isHidden;
        /// <summary>
        /// The extremes start at opposite sentinels and are updated by every value map, not only
        /// the main one; MinValue and MaxValue turn an untouched sentinel into 0.
        /// </summary>
        private double minValue = double.MaxValue;
        private double maxValue = double.MinValue;
        /// <summary>
        /// Starts empty because ReadTitle appends to it.
        /// </summary>
        private string text = "";
        private DataLabelOptions dataLabels;

        public ChartSeries(DocumentElement2 node, MarkerStyle markerStyle, SeriesOptions options)
        {
            style = markerStyle;
            pointFormats = new SeriesMarkers(node, markerStyle);
            this.Context = options;
            values = new Dictionary<int, double>();
            firstValues = new Dictionary<int, double>();
            secondValues = new Dictionary<int, double>();
            thirdValues = new Dictionary<int, double>();
            labels = new Dictionary<int, string>();
            pointColors = new Dictionary<int, ColorValue>();
            pointBorders = new Dictionary<int, ColorValue>();
            pointLabelFlags = new Dictionary<int, bool>();
            pointMarkerFlags = new Dictionary<int, bool>();
            pointGroups = new Dictionary<int, int>();

            // With a null node, the loaders and null-conditional lookups leave defaults: no values
            // or labels, order 0, title "Series1", and no colors or flags.
            LoadValues(node);
            LoadLabels(node);

            DocumentElement2 xmlNodeByXmlCode = (node)?.FindChild(318769731);
            // A present child whose attribute isn't an integer still gives order 0, the same as a
            // missing child.
            if (xmlNodeByXmlCode != null && !int.TryParse(xmlNodeByXmlCode.Attributes[5856].ToString(), out seriesOrder))
            {
                seriesOrder = 0;
            }
            DocumentElement2 xmlNodeByXmlCode1 = (node)?.FindChild(318772781);
            // Called after the order is read, because a missing title falls back to "Series" plus
            // order + 1.
            ReadTitle(xmlNodeByXmlCode1);
            DocumentElement2 _nxml = (node)?.SelectSingleNode(new int[] { 318772163, 620761939 });
            if (_nxml != null)
            {
                color = markerStyle.ParseColor(_nxml);
            }
            DocumentElement2 _sQCVal = (node)?.SelectSingleNode(new int[] { 318772163, 620760123, 620761939 });
            if (_sQCVal != null)
            {
                lineColor = markerStyle.ParseColor(_sQCVal);
            }
            DocumentElement2 pvNode = (node)?.FindChild(318769015);
            if (pvNode != null && !int.TryParse(pvNode.Attributes[5856].ToString(), out groupIndex))
            {
                groupIndex = 0;
            }
            // The series-level flags only test whether each path exists; the element contents are
            // not read. ReadPointFormat tests several of the same paths for each point.
            DocumentElement2 __xmlnode4 = (node)?.SelectSingleNode(new int[] { 318772163, 620760123 });
            if (__xmlnode4 != null)
            {
                hasMarkers = true;
            }
            DocumentElement2 __xmlnode5 = (node)?.SelectSingleNode(new int[] { 318772163, 620760123, 620760580 });
            if (__xmlnode5 != null)
            {
                hasOverlay = true;
            }
            DocumentElement2 __xmlnode6 = (node)?.SelectSingleNode(new int[] { 318772163, 620760580 });
            if (__xmlnode6 != null)
            {
                isHidden = true;
            }
            LoadPoints(node);
            if (node != null)
            {
                DocumentElement2 xmlNodeByXmlCode2 = node.FindChild(318772765);
                if (xmlNodeByXmlCode2 != null)
                {
                    // Created after values, labels and point formats are loaded, and handed this;
                    // only the data label options are read later.
                    Trendline = new TrendlineInfo(xmlNodeByXmlCode2, this);
                }

                dataLabels = DataLabelOptions.FromNode(node.FindChild(318768710));
            }
        }

        /// <summary>
        /// Without a title element, the text is "Series" + (order + 1), so order 2 gives "Series3".
        /// Otherwise the text pieces under the longer path are appended in order, and a direct
        /// value child, if present, replaces that result with its first child's text.
        /// </summary>
        private void ReadTitle(DocumentElement2 titleNode)
        {
            if (titleNode == null)
                text = "Series" + (seriesOrder + 1).ToString();
            else
            {
                DocumentElement2 _nxml = titleNode.SelectSingleNode(new int[] { 318772302, 318772258, 318771316, 318772958 });
                if (_nxml != null)
                    foreach (IXmlNode _nod in _nxml.Children3)
                        text += (_nod as TextElement).Name2;
                _nxml = titleNode.FindChild(318772958);
                if (_nxml != null)
                    text = (_nxml.Children3[0] as TextElement).Name2;
            }
        }

        /// <summary>
        /// Reads each point element that has an integer index attribute and a value child. The
        /// value is parsed as a float in the invariant culture, so "1.5" is kept but "1,5" is
        /// skipped. A repeated index overwrites the earlier value, and each kept value widens
        /// maxIndex and the shared min and max.
        /// </summary>
        private void ReadValues(DocumentElement2 cache, Dictionary<int, double> target)
        {
            int idx;
            DocumentElement2 _numPt = null, _nxml = null;
            TextElement dataPoint = null;
            double value;
            foreach (IXmlNode _nod in cache.Children3)
            {
                if (_nod.Name.LocalName.Code == 4212)
                {
                    _numPt = (_nod as DocumentElement2);

                    if (Int32.TryParse(_nod.Attributes[2627].ToString(), out idx) && _numPt != null)
                    {
                        _nxml = _numPt.FindChild(318772958);

                        if (_nxml != null)
                        {
                            String localValue = null;
                            dataPoint = _nxml.Children3[0] as TextElement;
                            if (dataPoint != null)
                            {
                                localValue = dataPoint.Name2;
                            }

                            if (Double.TryParse(localValue,
                                NumberStyles.Float, CultureInfo.InvariantCulture,
                       out value))
                            {
                                target[idx] = value;
                                maxIndex = Math.Max(maxIndex, idx);
                                maxValue = Math.Max(maxValue, value);
                                minValue = Math.Min(minValue, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The four paths differ only in their first code. A missing path leaves its map empty, so
        /// the matching getter returns NaN for every index.
        /// </summary>
        private void LoadValues(DocumentElement2 node)
        {
            DocumentElement2 _Node = null;
            DocumentElement2 _pNode = null;
            DocumentElement2 _yNode = null;
            DocumentElement2 _xNode = null;
            if (node != null)
            {
                _Node = node.SelectSingleNode(new[] { 318772960, 318770797, 318770782 });
                _pNode = node.SelectSingleNode(new[] { 318773193, 318770797, 318770782 });
                _yNode = node.SelectSingleNode(new[] { 318773209, 318770797, 318770782 });
                _xNode = node.SelectSingleNode(new[] { 318767748, 318770797, 318770782 });
            }

            if (_Node != null)
                ReadValues(_Node, values);
            if (_pNode != null)
                ReadValues(_pNode, firstValues);
            if (_yNode != null)
                ReadValues(_yNode, secondValues);
            if (_xNode != null)
                ReadValues(_xNode, thirdValues);
        }

        /// <summary>
        /// Labels come from two sources: text points, then numeric points formatted by their format
        /// code. Either source sets HasLabels, even when it holds no points. The numeric source
        /// runs second, so it overwrites a text label at the same index.
        /// </summary>
        private void LoadLabels(DocumentElement2 node)
        {
            if (node == null)
                return;
            DocumentElement2 _ptCounted = node.SelectSingleNode(new int[] { 318767842, 318772302, 318772258 });
            int idx;
            double dateValue;

            DocumentElement2 _numPt = null, _nxml = null;
            TextElement dataPoint;
            if (_ptCounted != null)
            {
                HasLabels = true;
                foreach (IXmlNode _nod in _ptCounted.Children3)
                {
                    if (_nod.Name.LocalName.Code == 4212)
                    {
                        _numPt = (_nod as DocumentElement2);
                        if (Int32.TryParse(_nod.Attributes[2627].ToString(), out idx) && _numPt != null)
                        {
                            _numPt = _numPt.FindChild(318772958);

                            if (_numPt != null)
                            {
                                String localValue = null;
                                dataPoint = _numPt.Children3[0] as TextElement;
                                if (dataPoint != null)
                                {
                                    localValue = dataPoint.Name2;
                                }
                                // A null is stored when the first child isn't text; GetLabel
                                // treats it like a missing label.
                                labels[idx] = localValue;
                            }
                        }
                    }
                }
            }

            DocumentElement2 _pts = node.SelectSingleNode(new int[] { 318767842, 318770797, 318770782 });
            if (_pts != null)
            {
                HasLabels = true;
                foreach (IXmlNode _nod in _pts.Children3)
                {
                    if (_nod.Name.LocalName.Code == 4212)
                    {
                        _numPt = (_nod as DocumentElement2);
                        if (Int32.TryParse(_nod.Attributes[2627].ToString(), out idx) && _numPt != null)
                        {
                            _nxml = _numPt.FindChild(318772958);

                            if (_nxml != null)
                            {
                                dataPoint = _nxml.Children3[0] as TextElement;

                                // This parse uses the invariant culture, like the value parse.
                                if (dataPoint != null && dataPoint.Name2 != null && Double.TryParse(dataPoint.Name2, NumberStyles.Float, CultureInfo.InvariantCulture, out dateValue))
                                {
                                    // Without a format code child, the numeric label isn't
                                    // written, so any text label at that index stays.
                                    var formatCode = _pts.FindChild(318769361);
                                    if (formatCode != null && formatCode.Children3.Count > 0 &&
                                        (formatCode.Children3[0] as TextElement) != null)
                                    {
                                        var code = (formatCode.Children3[0] as TextElement).Name2;
                                        // This local shadows the title field, so writing it never
                                        // changes Text.
                                        String text = null;
                                        switch (code)
                                        {
                                            case "h:mm:ss":
                                                var time = new DateTime(0);
                                                // The value counts seconds from midnight; for
                                                // example 3725 gives "1:02:05". Time-of-day
                                                // formatting wraps past 24 hours.
                                                time = time.AddSeconds(dateValue);
                                                text = time.ToString("H:mm:ss");
                                                break;
                                            case "m/d/yyyy":
                                            case "dd/mm/yyyy":
                                                // Both date codes treat the value as a day serial
                                                // where 2 is 1 January 1900, so 33 gives
                                                // "01/02/1900". The output is always day first,
                                                // whichever of the two codes matched.
                                                var date = new DateTime(1900, 1, 1);
                                                date = date.AddDays(dateValue - 2.0);
                                                text = date.ToString("dd/MM/yyyy");
                                                break;
                                            default:
                                                // Other codes fall back to the plain number in the
                                                // current culture's format.
                                                text = dateValue.ToString();
                                                break;
                                        }

                                        labels[idx] = text;
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Records per-point overrides from the same paths as the series-level reads. The two
        /// shorter paths fill pointLabelFlags and pointColors, and the two paths with the middle
        /// code fill pointMarkerFlags and pointBorders. Only presence sets a flag, so flags are
        /// never stored as false.
        /// </summary>
        private void ReadPointFormat(DocumentElement2 pointNode, int index)
        {
            DocumentElement2 markerSpPr = pointNode.SelectSingleNode(new int[] { 318772163, 620760580 });
            DocumentElement2 dptMarkerSpPr = pointNode.SelectSingleNode(new int[] { 318772163, 620760123, 620760580 });
            DocumentElement2 dptSpPr = pointNode.SelectSingleNode(new int[] { 318772163, 620760123, 620761939 });
            DocumentElement2 spPr = pointNode.SelectSingleNode(new int[] { 318772163, 620761939 });
            if (markerSpPr != null)
                pointLabelFlags[index] = true;
            if (dptMarkerSpPr != null)
                pointMarkerFlags[index] = true;
            if (spPr != null)
            {
                pointColors[index] = style.ParseColor(spPr);
            }

            if (dptSpPr != null)
            {
                pointBorders[index] = style.ParseColor(dptSpPr);
            }
        }

        /// <summary>
        /// Only child elements with the point code and an integer index are used, and that index
        /// keys the marker overrides, formats and group. A group child without an integer attribute
        /// leaves the point without a group, so GetPointGroup returns -1.
        /// </summary>
        private void LoadPoints(DocumentElement2 node)
        {
            DocumentElement2 indexNode = null, pt = null;
            if (node != null)
            {
                foreach (DocumentElement2 _xmlNode in node.Children3)
                {
                    if (_xmlNode.Name.LocalName.Code == 1689)
                    {
                        indexNode = _xmlNode.FindChild(318769731);
                        if (indexNode != null)
                        {
                            int idx;
                            if (Int32.TryParse(indexNode.Attributes[5856].ToString(), out idx))
                            {
                                pt = _xmlNode.FindChild(318770356);
                                if (pt != null)
                                {
                                    pointFormats.LoadPointOverrides(pt, idx);
                                }

                                ReadPointFormat(_xmlNode, idx);

                                pt = _xmlNode.FindChild(318769015);
                                int numIdx = 0;

                                if (pt != null && Int32.TryParse(pt.Attributes[5856].ToString(), out numIdx))
                                {
                                    pointGroups[idx] = numIdx;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads only the main value map; a missing index gives NaN rather than throwing.
        /// </summary>
        public double this[int index]
        {
            get
            {
                double ret;
                if (values.TryGetValue(index, out ret))
                    return ret;
                return Double.NaN;
            }
        }

        /// <summary>
        /// Starts from a varied color: by point index over MaxIndex for the Axis kind, and by
        /// series order over MaxLevel + 1 otherwise. Overrides then apply in order, so later ones
        /// win: series color, hidden series to null, point color, point label flag to null. For a
        /// hidden series with a point color at index 3, index 3 gets that color and every other
        /// index gets null.
        /// </summary>
        public ColorValue ResolveColor(int index)
        {
            ColorValue pt = (Context.Kind == StyleKind.Axis) ? (style.GetVariedColor(index, MaxIndex)) : (style.GetVariedColor(SeriesOrder, Context.MaxLevel + 1));
            if (Color != null)
                pt = Color;
            if (IsHidden)
                pt = null;
            if (GetPointColor(index) != null)
                pt = GetPointColor(index);
            if (HasPointLabel(index))
                pt = null;
            return pt;
        }

        /// <summary>
        /// Uses the same layering as ResolveColor, with the line color, overlay flag and point
        /// border. A series without markers also loses its fill unless the kind is Area, or Line
        /// with Grouping 0. A point border can restore the fill, and a point marker flag clears it
        /// again.
        /// </summary>
        public ColorValue ResolveFill(int index)
        {
            ColorValue sm = (Context.Kind == StyleKind.Axis) ? (style.GetVariedColor(index, MaxIndex)) : (style.GetVariedColor(SeriesOrder, Context.MaxLevel + 1));
            if (LineColor != null)
                sm = LineColor;
            if (HasOverlay)
                sm = null;
            if (HasMarkers == false && Context.Kind != StyleKind.Area)
                if (Context.Kind != StyleKind.Line || Context.Grouping != 0)
                    sm = null;
            if (GetPointBorder(index) != null)
                sm = GetPointBorder(index);
            if (HasPointMarker(index))
                sm = null;
            return sm;
        }

        /// <summary>
        /// Set by LoadLabels when either label source exists, even an empty one.
        /// </summary>
        public bool HasLabels { get; private set; }

        public double GetFirstValue(int index)
        {
            double ret;
            if (firstValues.TryGetValue(index, out ret))
                return ret;
            return Double.NaN;
        }

        public double GetSecondValue(int index)
        {
            double ret;
            if (secondValues.TryGetValue(index, out ret))
                return ret;
            return Double.NaN;
        }

        public double GetThirdValue(int index)
        {
            double ret;
            if (!thirdValues.TryGetValue(index, out ret))
                return Double.NaN;
            return ret;
        }

        public ColorValue GetPointColor(int index)
        {
            ColorValue ret = null;
            if (pointColors.TryGetValue(index, out ret))
                return ret;
            return ret;
        }

        /// <summary>
        /// Returns -1, not 0, when the point has no group entry.
        /// </summary>
        public int GetPointGroup(int index)
        {
            int ret = 0;
            if (pointGroups.TryGetValue(index, out ret))
                return ret;
            return -1;
        }

        public bool HasPointLabel(int index)
        {
            bool ret;
            if (pointLabelFlags.TryGetValue(index, out ret))
                return ret;
            return false;
        }

        public bool HasPointMarker(int index)
        {
            bool ret;
            if (pointMarkerFlags.TryGetValue(index, out ret))
                return ret;
            return false;
        }

        public ColorValue GetPointBorder(int index)
        {
            ColorValue ret = null;
            if (pointBorders.TryGetValue(index, out ret))
                return ret;
            return ret;
        }

        /// <summary>
        /// A stored label wins. Otherwise the result is "" when the series has label sources, or
        /// else the one-based position, so index 0 gives "1".
        /// </summary>
        public String GetLabel(int index)
        {
            String ret = null;
            if (labels.TryGetValue(index, out ret) && ret != null)
                return ret;

            if (HasLabels)
            {
                return "";
            }

            return (index + 1).ToString();
        }

        /// <summary>
        /// Scans indices 0..MaxIndex of the first value map for the smallest value and pairs it
        /// with the second value at that index, which may be NaN. The strict comparison keeps the
        /// earliest index on ties, and with no first values both parts stay positive infinity.
        /// </summary>
        public KeyValuePair<double, double> MinPoint
        {
            get
            {
                KeyValuePair<double, double> mr = new KeyValuePair<double, double>(Double.PositiveInfinity, Double.PositiveInfinity);
                for (int i = 0; i <= MaxIndex; i++)
                { double x = GetFirstValue(i); if (!double.IsNaN(x) && x < mr.Key)mr = new KeyValuePair<double, double>(GetFirstValue(i), GetSecondValue(i)); }
                return mr;
            }
        }

        /// <summary>
        /// Mirrors MinPoint for the largest first value; with none, it returns negative infinity
        /// paired with positive infinity.
        /// </summary>
        public KeyValuePair<double, double> MaxPoint
        {
            get
            {
                KeyValuePair<double, double> mx = new KeyValuePair<double, double>(Double.NegativeInfinity, Double.PositiveInfinity);
                for (int i = 0; i <= MaxIndex; i++)
                { double x = GetFirstValue(i); if (!double.IsNaN(x) && x > mx.Key)mx = new KeyValuePair<double, double>(GetFirstValue(i), GetSecondValue(i)); }
                return mx;
            }
        }

        /// <summary>
        /// Covers only the first value map, unlike MinValue, which spans all four maps; with no
        /// first values it returns positive infinity.
        /// </summary>
        public double LowestValue
        {
            get
            {
                double ret = Double.PositiveInfinity;
                for (int i = 0; i <= MaxIndex; i++)
                { double x = GetFirstValue(i); if (!double.IsNaN(x) && x < ret)ret = x; }
                return ret;
            }
        }

        /// <summary>
        /// Largest first value, or negative infinity when there are none.
        /// </summary>
        public double HighestValue
        {
            get
            {
                double ret = Double.NegativeInfinity;
                for (int i = 0; i <= MaxIndex; i++)
                { double x = GetFirstValue(i); if (!double.IsNaN(x) && x > ret)ret = x; }
                return ret;
            }
        }

        public bool HasOverlay
        {
            get
            {
                return hasOverlay;
            }
        }

        public bool IsHidden
        {
            get
            {
                return isHidden;
            }
        }

        public bool HasMarkers
        {
            get
            {
                return hasMarkers;
            }
        }

        public Int32 GroupIndex
        {
            get
            {
                return groupIndex;
            }
        }

        public SeriesMarkers PointFormats
        {
            get
            {
                return pointFormats;
            }
        }

        public ColorValue LineColor
        {
            get
            {
                return lineColor;
            }
        }

        /// <summary>
        /// Read on every ResolveColor and ResolveFill call, so changing it changes later results.
        /// </summary>
        public SeriesOptions Context { get; set; }

        public int MaxIndex { get { return maxIndex; } }

        /// <summary>
        /// Returns 0 when no value was parsed in any map.
        /// </summary>
        public double MaxValue
        {
            get
            {
                return (maxValue != double.MinValue) ? maxValue : 0.0;
            }
        }

        public MarkerStyle Style { get { return style; } }

        public double MinValue
        {
            get
            {
                return (minValue != double.MaxValue) ? minValue : 0.0;
            }
        }

        public ColorValue Color
        {
            get
            {
                return color;
            }
        }

        public String Text { get { return text; } }

        public int SeriesOrder { get { return seriesOrder; } }

        public TrendlineInfo Trendline { get; private set; }
    }
}
