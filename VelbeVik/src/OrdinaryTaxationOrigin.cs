/*
 * Holds a country of origin together with a span of years and a year count, all read from one XML
 * element and readable only after construction.
 */
using System.Xml.Linq;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;

internal class OrdinaryTaxationOrigin
{
    private SubsequentOrdinaryTaxationCountryOfOriginType m_countryOfOrigin;
    private int m_yearFrom;
    private int m_yearTo;
    private int m_numberOfYears;

    public SubsequentOrdinaryTaxationCountryOfOriginType CountryOfOrigin
    {
        get { return m_countryOfOrigin; }
        private set { m_countryOfOrigin = value; }
    }

    public int YearFrom
    {
        get { return m_yearFrom; }
        private set { m_yearFrom = value; }
    }

    public int YearTo
    {
        get { return m_yearTo; }
        private set { m_yearTo = value; }
    }

    public int NumberOfYears
    {
        get { return m_numberOfYears; }
        private set { m_numberOfYears = value; }
    }

    /// <summary>
    /// Every attribute is read with a GetRequired helper and no fallback, unlike the optional reads
    /// in the rate classes. The country is parsed into the enum from an attribute named
    /// CountryCode, not CountryOfOrigin.
    /// </summary>
    public OrdinaryTaxationOrigin(XElement xOrdinaryTaxationOrigin)
    {
        CountryOfOrigin = AttributeReader.GetRequiredEnum<SubsequentOrdinaryTaxationCountryOfOriginType>(xOrdinaryTaxationOrigin, "CountryCode");
        YearFrom = AttributeReader.GetRequiredInt(xOrdinaryTaxationOrigin, "YearFrom");
        YearTo = AttributeReader.GetRequiredInt(xOrdinaryTaxationOrigin, "YearTo");
        NumberOfYears = AttributeReader.GetRequiredInt(xOrdinaryTaxationOrigin, "NumberOfYears");
    }
}
