/*
 * Turns XML elements into NeighbouringCountryEntry objects, each holding a domicile country, a
 * year range and a non-relevance reason read from required attributes through AttributeReader.
 */
using System.Collections.Generic;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;
using System.Xml.Linq;

/// <summary>
/// Container with NonRelevanceCountry
/// </summary>
class NeighbouringCountryEntry
{
    public SubsequentOrdinaryTaxationDomicileCountryType CountryCode { get; private set; }

    public int YearFrom { get; private set; }

    public int YearTo { get; private set; }

    public SubsequentOrdinaryTaxationNonRelevanceReasonType NonRelevanceReason { get; private set; }

    public NeighbouringCountryEntry(XElement element)
    {
        // Each of the four attributes is read with a required reader, so what an absent or
        // unparsable attribute does is decided by AttributeReader.
        CountryCode = AttributeReader.GetRequiredEnum<SubsequentOrdinaryTaxationDomicileCountryType>(element, "CountryCodeNeighbouringCountry");
        YearFrom = AttributeReader.GetRequiredInt(element, "YearFrom");
        YearTo = AttributeReader.GetRequiredInt(element, "YearTo");
        NonRelevanceReason = AttributeReader.GetRequiredEnum<SubsequentOrdinaryTaxationNonRelevanceReasonType>(element, "Reason");
    }
}

/// <summary>
/// Container with NonRelevanceCountrylist
/// </summary>
class NeighbouringCountryList
{
    public List<NeighbouringCountryEntry> Countries { get; private set; }

    public NeighbouringCountryList(List<XElement> xsimpleElement)
    {
        Countries = new List<NeighbouringCountryEntry>();

        // Countries keeps the order of the given elements, and an empty input list leaves it
        // empty.
        foreach (XElement xelement in xsimpleElement)
        {
            Countries.Add(new NeighbouringCountryEntry(xelement));
        }
    }
}
