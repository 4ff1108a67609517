using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;
using Dalronia.Xml;

namespace Dalronia.Charting.Layout
{
	/// <summary>
	/// Helpers the chart readers share: the val attribute (5856) of a chart setting node read as a
	/// switch, number or text, the group settings read from the named children of a chart group
	/// node, text measured for labels, and a chart area filled and outlined from its spPr.
	/// </summary>
	internal static class ChartUtil
	{
		private const int ValueAttribute = 5856;

		/// <summary>
		/// A missing node gives defaultValue; a present node without val is on, as the chart
		/// format's boolean settings default to true.
		/// </summary>
		public static bool IsOn(DocumentElement2 node, bool defaultValue = false)
		{
			if (node == null)
				return defaultValue;
			string text = GetAttributeText(node, ValueAttribute);
			if (text == null)
				return true;
			return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("on", StringComparison.OrdinalIgnoreCase);
		}

		public static string GetAttributeText(IXmlNode node, int attributeId)
		{
			if (node == null)
				return null;
			var value = node.Attributes[attributeId];
			return value == null ? null : value.ToString();
		}

		public static int GetIntAttribute(DocumentElement2 node, int defaultValue)
		{
			int result;
			return int.TryParse(GetAttributeText(node, ValueAttribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		public static double GetDoubleAttribute(DocumentElement2 node, double defaultValue)
		{
			double result;
			return double.TryParse(GetAttributeText(node, ValueAttribute), NumberStyles.Float, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
		}

		/// <summary>
		/// Size in points of one line of text in the given face.
		/// </summary>
		public static SizeF MeasureText(string text, string fontFamily, float fontSize)
		{
			using (var bitmap = new Bitmap(1, 1))
			using (var graphics = Graphics.FromImage(bitmap))
			using (var font = new Font(fontFamily, fontSize, GraphicsUnit.Point))
			{
				graphics.PageUnit = GraphicsUnit.Point;
				return graphics.MeasureString(text ?? string.Empty, font, PointF.Empty, StringFormat.GenericTypographic);
			}
		}

		/// <summary>
		/// Category texts by index over all series; the first series that has an index names it.
		/// </summary>
		public static Dictionary<int, string> BuildLevelTextMap(List<ChartSeries> series)
		{
			var labels = new Dictionary<int, string>();
			foreach (ChartSeries row in series)
			{
				for (int index = 0; index <= row.MaxIndex; index++)
				{
					if (!labels.ContainsKey(index))
						labels[index] = row.GetLabel(index);
				}
			}
			return labels;
		}

		/// <summary>
		/// Bar grouping: clustered, percentStacked, stacked or standard.
		/// </summary>
		public static ValueMode ReadWrapMode(DocumentElement2 node)
		{
			switch (GetAttributeText(FindChild(node, "grouping"), ValueAttribute))
			{
				case "clustered": return ValueMode.Clustered;
				case "percentStacked": return ValueMode.Percent;
				case "stacked": return ValueMode.Stacked;
				case "standard": return ValueMode.Line;
				default: return ValueMode.Default;
			}
		}

		/// <summary>
		/// Scatter and radar style: lines, smooth lines, markers only, or a filled radar.
		/// </summary>
		public static TextMode ReadLayoutMode(DocumentElement2 node)
		{
			string style = GetAttributeText(FindChild(node, "scatterStyle") ?? FindChild(node, "radarStyle"), ValueAttribute);
			switch (style)
			{
				case "line":
				case "lineMarker":
				case "standard":
					return TextMode.Line;
				case "smooth":
				case "smoothMarker":
					return TextMode.Smooth;
				case "marker":
					return TextMode.Markers;
				case "filled":
					return TextMode.Filled;
				default:
					return TextMode.Default;
			}
		}

		/// <summary>
		/// Pie kind: a doughnut (1684) is drawn around its centre, a pie of pie (3740) splits into
		/// a bar (Black) or a second pie (Stretch) by its ofPieType.
		/// </summary>
		public static PaintMode ReadAnchorPoint(DocumentElement2 node)
		{
			switch (node.Name.LocalName.Code)
			{
				case 1684:
					return PaintMode.Center;
				case 3740:
					return GetAttributeText(FindChild(node, "ofPieType"), ValueAttribute) == "bar" ? PaintMode.Black : PaintMode.Stretch;
				default:
					return PaintMode.Default;
			}
		}

		/// <summary>
		/// Bar direction: "bar" groups are the ones the chart builder turns a quarter (Vertical),
		/// "col" groups stay as drawn.
		/// </summary>
		public static BorderKind ReadVerticalAlignment(DocumentElement2 node)
		{
			switch (GetAttributeText(FindChild(node, "barDir"), ValueAttribute))
			{
				case "bar": return BorderKind.Vertical;
				case "col": return BorderKind.Horizontal;
				default: return BorderKind.Default;
			}
		}

		/// <summary>
		/// Paints bounds with the node's shape properties: its solid fill and line colour and
		/// width (EMU, 12700 a point); noFill turns a part off, and a part the node does not set
		/// takes the default given (none when that is null).
		/// </summary>
		public static void ApplyFillAndStroke(GraphicsContext output, BoundingRect bounds, DocumentElement2 node, MarkerStyle style, ColorValue defaultFill, ColorValue defaultStroke)
		{
			DocumentElement2 shape = FindChild(node, "spPr");
			ColorValue fill = defaultFill;
			ColorValue stroke = defaultStroke;
			double width = 0.75;
			if (shape != null)
			{
				if (FindChild(shape, "noFill") != null)
					fill = null;
				else if (FindChild(shape, "solidFill") != null)
					fill = style.ParseColor(FindChild(shape, "solidFill")) ?? fill;
				DocumentElement2 line = FindChild(shape, "ln");
				if (line != null)
				{
					if (FindChild(line, "noFill") != null)
						stroke = null;
					else if (FindChild(line, "solidFill") != null)
						stroke = style.ParseColor(FindChild(line, "solidFill")) ?? stroke;
					foreach (var attribute in line.Attributes)
					{
						double emu;
						if (attribute.Key.LocalName.Name == "w" && double.TryParse(attribute.Value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out emu))
							width = emu / 12700d;
					}
				}
			}
			if (fill == null && stroke == null)
				return;
			LineOptions paint = LineOptions.None;
			if (fill != null)
			{
				output.SetFillColor(fill);
				paint |= LineOptions.FillFlag;
			}
			if (stroke != null)
			{
				output.SetStrokeColor(stroke);
				output.SetLineWidth(width);
				paint |= LineOptions.StrokeFlag;
			}
			output.Rect(bounds);
			output.PaintPath(paint);
		}

		private static DocumentElement2 FindChild(DocumentElement2 node, string localName)
		{
			if (node == null)
				return null;
			foreach (IXmlNode child in node.Children3)
			{
				if (child.Name.LocalName.Name == localName)
					return child as DocumentElement2;
			}
			return null;
		}
	}
}
