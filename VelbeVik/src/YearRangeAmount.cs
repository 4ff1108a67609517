using System.Xml.Linq;

/// <summary>
/// Container with freeAmount
/// </summary>
class YearRangeAmount
{
    /// <summary>
    /// Gets Amount
    /// </summary>
    public decimal Amount { get; private set; }

    /// <summary>
    /// Gets YearFrom
    /// </summary>
    public int YearFrom { get; private set; }

    /// <summary>
    /// Gets YearTo
    /// </summary>
    public int YearTo { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="YearRangeAmount"/> class.
    /// </summary>
    /// <param name="element">Element for Xml</param>
    public YearRangeAmount(XElement element)
    {
        // All three attributes are required; the range is kept as read, and the code shown never
        // checks that YearFrom is not after YearTo.
        Amount = AttributeReader.GetRequiredDecimal(element, "Amount");
        YearFrom = AttributeReader.GetRequiredInt(element, "YearFrom");
        YearTo = AttributeReader.GetRequiredInt(element, "YearTo");
    }
}
