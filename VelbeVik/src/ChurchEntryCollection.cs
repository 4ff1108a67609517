using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

/// <summary>
/// Container with all church entries of a period
/// </summary>
internal class ChurchEntryCollection : IEnumerable<ChurchEntry>
{
    /// <summary>
    /// List of church entries
    /// </summary>
    private readonly List<ChurchEntry> entries = new List<ChurchEntry>();

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ChurchEntryCollection"/> class.
    /// </summary>
    /// <param name="element">Element for Xml</param>
    /// <param name="isGermany">Is germany switch</param>
    public ChurchEntryCollection(XElement element, bool isGermany)
    {
        // Only direct "Kirche" children are read, in document order, and that order decides which
        // entry FindEntry falls back to.
        foreach (XElement churchElement in element.Elements("Kirche"))
        {
            entries.Add(new ChurchEntry(churchElement, isGermany));
        }
    }
    #endregion Constructors

    #region Properties
    /// <summary>
    /// Gets a value indicating whether the collection has no entries
    /// </summary>
    public bool IsEmpty { get => entries.Count == 0; }

    /// <summary>
    /// Gets all non-empty designations, each followed by a semicolon
    /// </summary>
    public string Designations
    {
        // An entry with an empty designation is skipped, so entries "A", "" and "B" give "A;B;".
        get => string.Concat(entries.Where(n => n.Designation.Length > 0).Select(n => n.Designation + ";"));
    }
    #endregion Properties

    /// <summary>
    /// Finds the entry matching the given designation
    /// </summary>
    /// <param name="designation">Designation to match exactly</param>
    /// <param name="alternativeDesignation">Designation to match ordinally</param>
    /// <returns>The matching entry, otherwise the first entry</returns>
    public ChurchEntry FindEntry(string designation, string alternativeDesignation)
    {
        // With a single entry and no designation asked for, that one entry is the answer without
        // any matching.
        if (entries.Count == 1 && string.IsNullOrEmpty(designation))
        {
            return entries.First();
        }

        // The first match wins if designations are duplicated.
        ChurchEntry entry = entries.FirstOrDefault(n => n.Designation == designation);

        if (entry == null)
        {
            // The second lookup uses the alternative designation and ordinal, case-sensitive
            // equality.
            entry = entries.FirstOrDefault(n => string.CompareOrdinal(n.Designation, alternativeDesignation) == 0);
        }

        if (entry == null)
        {
            // When nothing matches, the first entry is returned, so a designation that is not
            // found still yields a result. Null is only returned for an empty collection.
            entry = entries.FirstOrDefault(n => n != null);
        }

        return entry;
    }

    #region IEnumerable
    /// <summary>
    /// Return iterator for list of entries
    /// </summary>
    public IEnumerator<ChurchEntry> GetEnumerator()
    {
        return entries.GetEnumerator();
    }

    /// <summary>
    /// Iterator implementation for IEnumerable
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
    #endregion IEnumerable
}
