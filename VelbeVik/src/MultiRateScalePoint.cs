/*
 * Holds one scale point read from an XML element: a threshold X and three rates, Y1 to Y3, each
 * scaled by 0.01 when the caller flags percent values. GetYValue picks a rate by its 1-based index
 * and returns zero for any other index.
 */
using System.Globalization;
using System.Xml.Linq;

internal class MultiRateScalePoint
{
    public decimal X { get; private set; }

    public decimal Y1 { get; private set; }

    public decimal Y2 { get; private set; }

    public decimal Y3 { get; private set; }

    public MultiRateScalePoint(XElement xElement, bool bPercent)
    {
        X = AttributeReader.GetRequiredDecimal(xElement, "x");
        // With bPercent set, an attribute of 25 becomes 0.25; otherwise the value is kept as read.
        Y1 = AttributeReader.GetRequiredDecimal(xElement, "y1") * (bPercent ? 0.01m : 1m);
        Y2 = AttributeReader.GetRequiredDecimal(xElement, "y2") * (bPercent ? 0.01m : 1m);
        Y3 = AttributeReader.GetRequiredDecimal(xElement, "y3") * (bPercent ? 0.01m : 1m);
    }

    public decimal GetYValue(int nIndex)
    {
        switch (nIndex)
        {
            case 1:
                return Y1;
            case 2:
                return Y2;
            case 3:
                return Y3;
            default:
                return 0.0m;
        }
    }

    public override string ToString()
    {
        return string.Format(CultureInfo.InvariantCulture, "x={0}, y1={1}, y2={2}, y3={3}", X, Y1, Y2, Y3);
    }
}
