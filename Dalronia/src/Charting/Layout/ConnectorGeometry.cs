/*
 * Reads a connector's position child and converts four of its children into x, y, cx and cy, each
 * starting from the caller's default. A separate mode child per value decides how it combines: in
 * Normal mode x and y are offsets added to the default. In edge mode cx and cy are far edges
 * turned into sizes. Because of that, x and y must be computed before cx and cy.
 */
using Dalronia.Publishing;
namespace Dalronia.Charting.Layout
{
internal class ConnectorGeometry
{
	private enum EdgeMode
	{
		Normal = 0,
		Edge = 1,
	}

	/// <summary>
	/// Only an exact, case-sensitive "edge" gives Edge; a missing node or any other text gives
	/// Normal.
	/// </summary>
	private static EdgeMode ReadEdgeMode(Dalronia.Xml.IXmlNode node)
	{
	EdgeMode edgeType = EdgeMode.Normal;

	if (node != null)
	{
		if (node.Attributes[0x16E0] != null && node.Attributes[0x16E0].ToString() == "edge")
		{
			edgeType = EdgeMode.Edge;
		}
	}

	return edgeType;
	}

	/// <summary>
	/// Given a connector shape node, it will return the dimensions.
	/// </summary>
	public static void GetConnectorBounds(DocumentElement2 node,
		out double x, out double y, out double cx, out double cy,
		double defX, double defY, double defCx, double defCy)
	{
	// Default return values (just to be safe)
	x = defX;
	y = defY;
	cx = defCx;
	cy = defCy;

	// Find the position node.
	if (node != null)
	{
		// Without this child every output keeps its default.
		node = node.FindChild(0x13000CA0);
	}

	if (node == null)
	{
		return;
	}

	// Get our edge types.
	EdgeMode xMode = ReadEdgeMode(node.FindChild(0x130017C1));
	EdgeMode yMode = ReadEdgeMode(node.FindChild(0x130017D6));
	EdgeMode cxMode = ReadEdgeMode(node.FindChild(0x13001775));
	EdgeMode cyMode = ReadEdgeMode(node.FindChild(0x130009E6));

	// Calculate real x.
	DocumentElement2 xNode = node.FindChild(0x130017A9);
	var xAttr = xNode;
	if (xNode != null && xAttr.Attributes[0x16E0] != null)
	{
		// On a parse failure TryParse writes 0, so unparsable text yields 0 rather than the
		// default.
		double.TryParse(xAttr.Attributes[0x16E0].ToString(),
			System.Globalization.NumberStyles.Float,
			System.Globalization.CultureInfo.InvariantCulture, out x);
	}

	// For example, text "10" with defX 5 gives 15. With no value, x stays 5 and nothing is added
	// twice.
	if (xNode != null && xAttr.Attributes[0x16E0] != null && xMode == EdgeMode.Normal)
	{
		x += defX;
	}

	// Calculate real y.
	DocumentElement2 yNode = node.FindChild(0x130017CB);
	var yAttr = yNode;
	if (yNode != null && yAttr.Attributes[0x16E0] != null)
	{
		double.TryParse(yAttr.Attributes[0x16E0].ToString(),
			System.Globalization.NumberStyles.Float,
			System.Globalization.CultureInfo.InvariantCulture, out y);
	}

	if (yNode != null && yAttr.Attributes[0x16E0] != null && yMode == EdgeMode.Normal)
	{
		y += defY;
	}

	// Calculate real cx.
	DocumentElement2 cxNode = node.FindChild(0x13001752);
	var cxAttr = cxNode;
	if (cxNode != null && cxAttr.Attributes[0x16E0] != null)
	{
		double.TryParse(cxAttr.Attributes[0x16E0].ToString(),
			System.Globalization.NumberStyles.Float,
			System.Globalization.CultureInfo.InvariantCulture, out cx);
	}

	// This uses the final x. For example, cx 40 with x 15 gives width 25, and it applies even when
	// cx kept its default.
	if (cxMode == EdgeMode.Edge)
	{
		cx = cx - x;
	}

	// Calculate real cy.
	DocumentElement2 cyNode = node.FindChild(0x13000977);
	var cyAttr = cyNode;
	if (cyNode != null && cyAttr.Attributes[0x16E0] != null)
	{
		double.TryParse(cyAttr.Attributes[0x16E0].ToString(),
			System.Globalization.NumberStyles.Float,
			System.Globalization.CultureInfo.InvariantCulture, out cy);
	}

	// This relies on y being computed first, just as cx relies on x.
	if (cyMode == EdgeMode.Edge)
	{
		cy = cy - y;
	}
	}
}
}
