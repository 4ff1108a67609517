using System;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Xml.Linq;

/// <summary>
/// Holds the municipalities valid for one year, keyed by name with case ignored.
/// </summary>
internal class MunicipalityCollection : IEnumerable<MunicipalityData>
{
    /// <summary>
    /// Municipalities by name
    /// </summary>
    private readonly ConcurrentDictionary<string, MunicipalityData> cachedLocalFactorsDictionaryByCode = new ConcurrentDictionary<string, MunicipalityData>(StringComparer.OrdinalIgnoreCase);

    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="MunicipalityCollection"/> class.
    /// </summary>
    /// <param name="year">The year for searching</param>
    /// <param name="xearnedIncomeElement">earned income element</param>
    /// <param name="eapfa">warning earned income against factor </param>
    /// <param name="eaapap">warning earned income applied against partner's income</param>
    /// <param name="extraOption">further option passed to each municipality</param>
    public MunicipalityCollection(int year, XElement xearnedIncomeElement, bool eapfa, bool eaapap, bool extraOption)
    {
        // A missing element leaves the collection empty; it is not an error.
        if (xearnedIncomeElement == null)
        {
            return;
        }

        // Both year bounds are inclusive. Casting a missing "von" or "bis" attribute to int
        // throws, so every "Gde" element needs both.
        List<XElement> GdeLocalFactorsElements = xearnedIncomeElement.Elements("Gde").Where(n => n != null).Where(n => (int)n.Attribute("von") <= year && (int)n.Attribute("bis") >= year).ToList();

        foreach (XElement LocalFactorElement in GdeLocalFactorsElements)
        {
            var localFactor = new MunicipalityData(LocalFactorElement, year, eapfa, eaapap, extraOption);
            // TryAdd keeps the first municipality under a name. A later one whose name differs
            // only in case is dropped without notice.
            cachedLocalFactorsDictionaryByCode.TryAdd(localFactor.Name, localFactor);
        }
    }
    #endregion Constructors

    public MunicipalityData FindByName(string communityKey)
    {
        // Null and empty keys return null, and so do keys that are not found; callers have to
        // check for null.
        if (string.IsNullOrEmpty(communityKey))
        {
            return null;
        }

        if (cachedLocalFactorsDictionaryByCode.TryGetValue(communityKey, out MunicipalityData factor))
        {
            return factor;
        }

        return null;
    }

    #region Properties
    /// <summary>
    /// Gets how many municipalities are in list
    /// </summary>
    public int Count { get => cachedLocalFactorsDictionaryByCode.Count; }

    /// <summary>
    /// Gets all municipalities
    /// </summary>
    public ICollection<MunicipalityData> Values { get => cachedLocalFactorsDictionaryByCode.Values; }
    #endregion Properties

    #region IEnumerable
    /// <summary>
    /// Return iterator for list of municipalities
    /// </summary>
    public IEnumerator<MunicipalityData> GetEnumerator()
    {
        // The order of the values follows the dictionary, not the order in the XML.
        return cachedLocalFactorsDictionaryByCode.Values.GetEnumerator();
    }

    /// <summary>
    /// Iterator implementation for IEnumerable
    /// </summary>
    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }
    #endregion iterator
}
