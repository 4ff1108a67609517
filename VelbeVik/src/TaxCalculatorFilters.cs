using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;

/// <summary>
/// Picks the permit C duration entry of one country of origin valid in a year.
/// </summary>
internal class CountryOfOriginFilter
{
    public int Year { get; set; }

    public SubsequentOrdinaryTaxationCountryOfOriginType CountryType { get; set; }

    public bool IsCountryOfOrigin(OrdinaryTaxationOrigin entry)
    {
        return entry.CountryOfOrigin == CountryType && entry.YearFrom <= Year && entry.YearTo >= Year;
    }
}

/// <summary>
/// Picks the exchange rate valid in a year.
/// </summary>
internal class CurrencyRateQuery
{
    public int Year { get; set; }

    public bool IsWithinValidity(YearlyRate rate)
    {
        return rate.YearFrom <= Year && rate.YearTo >= Year;
    }
}

/// <summary>
/// Picks the municipality with a statistical (FSO) number.
/// </summary>
internal class CodeFilter
{
    public int Code { get; set; }

    public bool HasCode(MunicipalityData municipality)
    {
        return municipality.StatisticalId == Code;
    }
}

/// <summary>
/// Validity of a dated tax data element: "von"/"bis" years, both inclusive, or a single "jahr".
/// </summary>
internal static class TaxDataValidity
{
    public static bool IsValidInYear(System.Xml.Linq.XElement element, short year)
    {
        var single = (int?)element.Attribute("jahr");
        if (single.HasValue)
        {
            return single.Value == year;
        }

        var from = (int?)element.Attribute("von") ?? int.MinValue;
        var to = (int?)element.Attribute("bis") ?? int.MaxValue;
        return from <= year && to >= year;
    }
}
