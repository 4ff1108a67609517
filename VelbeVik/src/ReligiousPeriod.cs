using System.Xml.Linq;
using LorroTia.EvriVia.Logging;

/// <summary>
/// Container with ChurchTax
/// </summary>
internal class ReligiousPeriod
{
    /// <summary>
    /// Logger of this class
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(ReligiousPeriod));

    /// <summary>
    /// Gets FromYear
    /// </summary>
    public int FromYear { get; private set; }

    /// <summary>
    /// Gets ToYear
    /// </summary>
    public int ToYear { get; private set; }

    /// <summary>
    /// Gets Entries
    /// </summary>
    internal ChurchEntryCollection Entries { get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="ReligiousPeriod"/> class.
    /// </summary>
    /// <param name="element">Element for Xml</param>
    /// <param name="isGermany">Is germany switch</param>
    public ReligiousPeriod(XElement element, bool isGermany)
    {
        // The German attribute names "von" and "bis" give the first and last year of the period,
        // both inclusive.
        FromYear = AttributeReader.GetRequiredInt(element, "von");
        ToYear = AttributeReader.GetRequiredInt(element, "bis");
        Entries = new ChurchEntryCollection(element, isGermany);

        // A period without any "Kirche" child is rejected here, so every constructed period has at
        // least one entry to fall back on.
        if (Entries.IsEmpty)
        {
            // The error is logged before the exception is thrown, so the offending element name
            // also shows up in the log.
            Logger.ErrorFormat("Cannot read confession, element '{0}' does not contain an element of type 'Kirche'", element.Name);
            throw new VelbeVik.Exceptions.InvalidTaxDataException(string.Format(System.Globalization.CultureInfo.CurrentCulture, VelbeVik.Properties.Resources.ExceptionTextInvalidDataConfessionNoKirche, element.Name));
        }
    }
}
