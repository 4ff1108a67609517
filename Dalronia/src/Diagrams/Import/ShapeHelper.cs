using System;
using System.Collections.Generic;
using System.Globalization;
using Dalronia.Drawing.Colors;
using Dalronia.Xml;
using Dalronia.Charting.Layout;
using Dalronia.Publishing;

using Attribute = Dalronia.Xml.Attributes.IAttributeValue;
using Math = System.Math;
using Output = Dalronia.Publisher.Output;

namespace Dalronia.Diagrams.Import
{
internal class ShapeHelper
{
	/// <summary>
	/// Measures the bounds of a string
	/// </summary>
	/// <param name="text">The string to measure</param>
	/// <param name="fontName">The font name</param>
	/// <param name="size">The font size</param>
	/// <returns>The measured size, scaled down.</returns>
	public static System.Drawing.SizeF MeasureText(string text, string fontName, float size)
	{
	// Measured width and height are both scaled by this fixed factor, e.g. 100 by 20 becomes 65 by
	// 13.
	float HeightMagick = 0.65f;

	// A 1x1 bitmap supplies a Graphics object just for measuring; nothing is drawn on it.
	using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(1, 1))
	using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
	using (System.Drawing.Font font = new System.Drawing.Font(fontName, size))
	{
		g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
		System.Drawing.SizeF rect = g.MeasureString(text, font);
		rect.Width *= HeightMagick;
		rect.Height *= HeightMagick;
		return rect;
	}
	}

	/// <summary>
	/// Check if a property is enabled (true, on, 1).
	/// </summary>
	/// <param name="e">Node to check for the property.</param>
	/// <returns>True if the property is enabled.</returns>
	public static bool IsOn(DocumentElement2 e)
	{
	if (e != null)
	{
		if (e.Attributes[0x16E0] != null)
		{
			// The comparison is case-insensitive, so "ON" and "True" count as enabled; any other
			// present value is off.
			string value = e.Attributes[0x16E0].ToString().ToLower();
			if (value == "on" || value == "1" || value == "true")
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}

	return false;
	}

	/// <summary>
	/// Check if a property is enabled (true, on, 1).
	/// </summary>
	/// <param name="e">Node to check for the property.</param>
	/// <param name="defaultValue">Default value to use if the node has no explicit value.</param>
	/// <returns>True if the property is enabled.</returns>
	public static bool IsOn(DocumentElement2 e, bool defaultValue)
	{
	// A null node returns false, not defaultValue; defaultValue applies only when the node exists
	// without the attribute.
	if (e == null)
	{
		return false;
	}

	if (e.Attributes[0x16E0] != null)
	{
		string value = e.Attributes[0x16E0].ToString().ToLower();
		if (value == "on" || value == "1" || value == "true")
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	return defaultValue;
	}

	/// <summary>
	/// Returns an int from the value attribute if there is one. Returns its default value
	/// if not.
	/// </summary>
	public static int GetIntAttribute(DocumentElement2 node, int defaultValue)
	{
	string text = GetAttributeText(node, 0x16E0);
	int result;
	// Parsing uses the current culture, unlike GetDoubleAttribute, which uses invariant culture.
	if (text != null && int.TryParse(text, out result))
		return result;
	return defaultValue;
	}

	/// <summary>
	/// Returns a double from the value attribute if there is one.
	/// </summary>
	/// <param name="node">Node to extract the value from.</param>
	/// <returns>The double from the value attribute, if it exists, else the value of
	/// <code>defaultValue</code>.</returns>
	public static double GetDoubleAttribute(DocumentElement2 node, double defaultValue)
	{
	string text = GetAttributeText(node, 0x16E0);
	double result;
	if (text != null && double.TryParse(text, NumberStyles.Float,
		CultureInfo.InvariantCulture, out result))
		return result;
	return defaultValue;
	}

	public static string GetAttributeText(IXmlNode node, int attr)
	{
	if (node == null || node.Attributes == null)
	{
		return null;
	}

	Attribute v = node.Attributes.Get(attr);
	if (v != null)
	{
		return v.ToString();
	}
	else
	{
		return null;
	}
	}

	/// <summary>
	/// Reads the value of the corresponding child node into a TextMode, or
	/// TextMode.Default if the value is missing or unknown.
	/// </summary>
	/// <param name="e">Get the value from this node.</param>
	/// <returns>The value converted to a TextMode, or TextMode.Default if the value is
	/// unknown or missing.</returns>
	public static TextMode ReadLayoutMode(DocumentElement2 e)
	{
	TextMode value = TextMode.Default;

	if (e == null)
	{
		return value;
	}

	DocumentElement2 t = e.FindChild(0x130010A6);
	string str = GetAttributeText(t, 0x16E0);
	if (str != null)
	{
		try
		{
			// Matching ignores case; numeric strings also parse, so an undefined number can yield
			// an enum value outside the named members.
			value = (TextMode)System.Enum.Parse(typeof(TextMode), str, true);
		}
		catch (Exception)
		{
			value = TextMode.Default;
		}
	}

	return value;
	}

	public static BorderKind ReadVerticalAlignment(DocumentElement2 e)
	{
	BorderKind value = BorderKind.Default;

	if (e == null)
	{
		return value;
	}

	DocumentElement2 et = e.FindChild(0x1300018F);
	string str = GetAttributeText(et, 0x16E0);
	if (str != null)
	{
		try
		{
			value = (BorderKind)System.Enum.Parse(typeof(BorderKind), str, true);
		}
		catch (Exception)
		{
			value = BorderKind.Default;
		}
	}

	return value;
	}

	/// <summary>
	/// Reads the value of the corresponding child node into a PaintMode, or
	/// PaintMode.Default if the value is missing or unknown.
	/// </summary>
	/// <param name="e">Get the value from this node.</param>
	/// <returns>The value converted to a PaintMode, or PaintMode.Default if the value is
	/// unknown or missing.</returns>
	public static PaintMode ReadAnchorPoint(DocumentElement2 e)
	{
	PaintMode value = PaintMode.Default;

	if (e == null)
	{
		return value;
	}

	// Nodes with this local name are always centered, whatever their child setting says.
	if (e.Name.LocalName.Code == 1684)
	{
		return PaintMode.Center;
	}

	DocumentElement2 bst = e.FindChild(0x13000E9D);
	string str = GetAttributeText(bst, 0x16E0);
	if (str != null)
	{
		try
		{
			value = (PaintMode)System.Enum.Parse(typeof(PaintMode), str, true);
		}
		catch (Exception)
		{
			value = PaintMode.Default;
		}
	}

	return value;
	}

	/// <summary>
	/// Reads the value of the corresponding child node into a ValueMode, or
	/// ValueMode.Default if the value is missing or unknown.
	/// </summary>
	/// <param name="e">Get the value from this node.</param>
	/// <returns>The value converted to a ValueMode, or ValueMode.Default if the value is
	/// unknown or missing.</returns>
	public static ValueMode ReadWrapMode(DocumentElement2 e)
	{
	ValueMode value = ValueMode.Default;

	if (e == null)
	{
		return value;
	}

	DocumentElement2 s = e.FindChild(0x13000959);
	string str = GetAttributeText(s, 0x16E0);
	if (str != null)
	{
		try
		{
			value = (ValueMode)System.Enum.Parse(typeof(ValueMode), str, true);
		}
		catch (Exception)
		{
			value = ValueMode.Default;
		}
	}

	return value;
	}

	public static string GetShapeName(DocumentElement2 node)
	{
	DocumentElement2 e = node;

	if (e != null)
	{
		// If the first child is missing, e is null and the following FindChild call throws;
		// callers need the child to be present.
		e = e.FindChild(0x2500077B);
	}
	else
	{
		return null;
	}

	DocumentElement2 cNode = e.FindChild(0x3000052A) ?? e.FindChild(0x3100052A);

	string sName = GetAttributeText(cNode, 0x111D);

	return sName;
	}

	public static Vector2D RotatePoint(Vector2D v, double angle)
	{
	// Normalization
	double magnitude = v.Length();
	// A zero-length vector divides by zero here and yields NaN coordinates.
	v.X /= magnitude;
	v.Y /= magnitude;

	// Rotation
	Vector2D o = new Vector2D(v.X * Math.Cos(angle)
			- v.Y * Math.Sin(angle),
		v.Y * Math.Cos(angle)
			+ Math.Sin(angle) * v.X);

	// Denormalization
	o.X *= magnitude;
	o.Y *= magnitude;

	return o;
	}

	/// <summary>
	/// Given a collection of series, returns the labels of the first series that has
	/// labels.
	/// </summary>
	/// <param name="shapes">Collection of series.</param>
	/// <returns>A dictionary of labels by index.</returns>
	public static Dictionary<int, string> BuildLevelTextMap(List<ChartSeries> shapes)
	{
	Dictionary<int, string> resDict = new Dictionary<int, string>();

	if (shapes.Count == 0)
	{
		return resDict;
	}

	int resIdx = -1;
	int maxLineIdx = 0;
	// The first series with labels wins, but maxLineIdx spans all series so labels are looked up
	// up to the largest index.
	for (int i = 0; i < shapes.Count; i++)
	{
		if (shapes[i].HasLabels && resIdx == -1)
		{
			resIdx = i;
		}

		maxLineIdx = Math.Max(maxLineIdx, shapes[i].MaxIndex);
	}

	// No series with labels.
	if (resIdx == -1)
	{
		// Without labelled series, series 0 is queried anyway and may contribute nothing.
		resIdx = 0;
	}

	for (int i = 0; i <= maxLineIdx; i++)
	{
		string style = shapes[resIdx].GetLabel(i);
		if (style != null)
		{
			resDict[i] = style;
		}
	}

	return resDict;
	}

	/// <summary>
	/// Moves all nodes of the tree that use either of the two alternative namespaces
	/// into the PresentationML namespace.
	/// </summary>
	/// <param name="node">Root of the tree.</param>
	public static void FixPresentationNamespace(DocumentElement2 node)
	{
	if (node.Name.Namespace == null)
	{
		return;
	}

	if (node.Name.Namespace.Code == 805306368 || node.Name.Namespace.Code ==
		822083584)
	{
		// Nodes with this local name keep their original namespace while their children are still
		// moved.
		if (node.Name.LocalName.Code != 5067)
		{
			node.Name.Namespace = new Tag(536870912,
				"http://schemas.openxmlformats.org/presentationml/2006/main");
		}
	}

	foreach (IXmlNode childNode in node.Children3)
	{
		if (childNode is DocumentElement2)
		{
			FixPresentationNamespace(childNode as DocumentElement2);
		}
	}
	}

	public static int CountVisibleSiblings(DocumentElement2 node)
	{
	int count = 0;
	DocumentElement2 parent = node != null ? node.Parent as DocumentElement2 : null;

	if (parent != null)
	{
		// Throws if the parent lacks this child; only children whose shape kind is defined are
		// counted.
		foreach (IXmlNode child in parent.FindChild(0x13000FE7).Children3)
		{
			SeriesOptions nodeShape = new SeriesOptions(child as DocumentElement2, null);

			if (nodeShape.Kind != StyleKind.Unknown)
				count++;
		}
	}

	return count;
	}

	/// <summary>
	/// Fills and strokes the given rectangle.
	/// </summary>
	/// <param name="output">The output interface.</param>
	/// <param name="bounds">Bound.</param>
	/// <param name="node">Shape node.</param>
	/// <param name="style">Style used to resolve the colors.</param>
	/// <param name="predefinedFill">Last chance predefined fill color.</param>
	/// <param name="predefinedStroke">Last chance predefined stroke color.</param>
	public static void ApplyFillAndStroke(Output.GraphicsContext output, BoundingRect bounds, DocumentElement2 node,
		MarkerStyle style, ColorValue predefinedFill, ColorValue predefinedStroke)
	{
	// Graphics state is saved so that line width and colors set here do not leak to later drawing.
	int gfxStateIndex = output.Save();

	DocumentElement2 fillNode = node.SelectSingleNode(new int[] { 0x130013C3, 0x25001353 });
	DocumentElement2 strokeNode = node.SelectSingleNode(new int[] { 0x130013C3, 0x25000C3B, 0x25001353 });

	ColorValue fill = fillNode != null ? style.ParseColor(fillNode) : null;
	ColorValue stroke = strokeNode != null ? style.ParseColor(strokeNode) : null;

	// Last chance.
	fill = fill ?? predefinedFill;
	stroke = stroke ?? predefinedStroke;

	// The rectangle path is built only when something will paint it, so no dangling path is left.
	if (fill != null || stroke != null)
	{
		output.SetLineWidth(0.5);

		output.Rect(bounds);
	}

	if (fill != null)
	{
		output.SetFillColor(fill);
	}

	if (stroke != null)
	{
		output.SetStrokeColor(stroke);
	}

	if (fill != null && stroke != null)
	{
		output.ClosePathFill();
	}
	else if (fill != null)
	{
		output.FillPath();
	}
	else if (stroke != null)
	{
		output.StrokePath();
	}

	output.RestoreTo(gfxStateIndex);
	}
}
}
