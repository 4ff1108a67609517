/*
 * Holds one scale point read from an XML element: a threshold X and a rate Y, where Y is scaled by
 * 0.01 when the caller flags percent values.
 */
using System.Globalization;
using System.Xml.Linq;

internal class ScalePoint
{
    public decimal X { get; private set; }

    public decimal Y { get; private set; }

    public ScalePoint(XElement xElement, bool bPercent)
    {
        X = AttributeReader.GetRequiredDecimal(xElement, "x");
        Y = AttributeReader.GetRequiredDecimal(xElement, "y") * (bPercent ? 0.01m : 1m);
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "x={0}, y={1}", X, Y);
    }
}
