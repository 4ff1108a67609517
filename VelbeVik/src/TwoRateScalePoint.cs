/*
 * Holds a scale point read from XML with threshold X and two values Y1 and Y2, of which only Y2 is
 * scaled by 0.01 for percent input.
 */
using System.Globalization;
using System.Xml.Linq;

internal class TwoRateScalePoint
{
    public decimal X { get; private set; }

    public decimal Y1 { get; private set; }

    public decimal Y2 { get; private set; }

    public TwoRateScalePoint(XElement xElement, bool bPercent)
    {
        X = AttributeReader.GetRequiredDecimal(xElement, "x");
        // Y1 is kept as read even when bPercent is set, unlike Y2.
        Y1 = AttributeReader.GetRequiredDecimal(xElement, "y1");
        Y2 = AttributeReader.GetRequiredDecimal(xElement, "y2") * (bPercent ? 0.01m : 1m);
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "X={0}, Y1={1}, Y2={2}", X, Y1, Y2);
    }
}
