/*
 * Builds one municipality's record from its XML element for a requested year. Identifying
 * attributes are read first. The 'polit' child active in that year then becomes the TaxRates, with
 * an optional fallback to the nearest period. Five PeriodSet objects for the church denominations
 * are built from the same element. All properties have private setters and are set only in this
 * constructor, and ChurchFor maps a denomination to one of those five sets.
 */
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using VelbeVik.Models;

internal class MunicipalityData
{
    /// <summary>
    /// Shared by all instances; used here only to log the missing-period error just before it is
    /// thrown.
    /// </summary>
    private static readonly LorroTia.EvriVia.Logging.ILogger Log = LorroTia.EvriVia.Logging.LogManager.GetLogger(typeof(MunicipalityData));

    internal MunicipalityData(XElement element, int year, bool ratesInPercent, bool churchRatesInPercent, bool useNearestPeriod)
    {
        Name = AttributeReader.GetRequiredAttribute(element, "bez");
        // 2000 and 2100 are the defaults passed for 'von' and 'bis'; these describe the
        // municipality itself, not the 'polit' period chosen below.
        StartYear = AttributeReader.GetIntOrDefault(element, "von", 2000);
        EndYear = AttributeReader.GetIntOrDefault(element, "bis", 2100);
        StatisticalId = AttributeReader.GetRequiredInt(element, "bfs");
        NewStatisticalId = AttributeReader.GetIntOrDefault(element, "bfsneu", 0);

        // The first 'polit' child whose inclusive von–bis range contains the year wins, so if
        // ranges overlap, document order decides.
        XElement politElement = element.Elements("polit").FirstOrDefault(p => IsActiveIn(p, year));

        if (politElement == null)
        {
            if (useNearestPeriod)
            {
                int minYear = element.Elements("polit").Min(p => (int)p.Attribute("von"));
                int maxYear = element.Elements("polit").Max(p => (int)p.Attribute("bis"));
                // A year below the earliest start resolves to that start; any other miss,
                // including a year past the last end or one inside a gap, resolves to the latest
                // end. Example: with periods 2001-2005 and 2010-2015, year 1999 gives 2001, while
                // 2008 or 2020 gives 2015.
                int resolvedYear = year < minYear ? minYear : maxYear;
                politElement = element.Elements("polit").FirstOrDefault(p => IsActiveIn(p, resolvedYear));
            }

            // Reached when no period covers the year and fallback is off, or when the resolved
            // year still matches nothing; the error is logged, then thrown as
            // InvalidTaxDataException.
            if (politElement == null)
            {
                Log.ErrorFormat("The XML element 'polit' is not defined for municipality '{0}' in year '{1}'", new object[] { Name, year });
                throw new VelbeVik.Exceptions.InvalidTaxDataException(string.Format(CultureInfo.CurrentCulture, VelbeVik.Properties.Resources.ExceptionTextInvalidDataPolitElementMissingForMunicipality, Name, year));
            }
        }

        // ratesInPercent scales only the 'polit' rates; the church sets use the separate
        // churchRatesInPercent flag.
        TaxRates = new TaxRates(politElement, ratesInPercent);
        ReformedChurch = new PeriodSet(element, "ref", "Reformierte Kirche", churchRatesInPercent);
        RomanCatholicChurch = new PeriodSet(element, "rkath", "Römisch-katholische Kirche", churchRatesInPercent);
        ChristianCatholicChurch = new PeriodSet(element, "ckath", "Christlich-katholische Kirche", churchRatesInPercent);
        JewishChurch = new PeriodSet(element, "jued", "Jüdische Kirche", churchRatesInPercent);
        OtherChurches = new PeriodSet(element, "andere", "Andere Kirchen", churchRatesInPercent);
    }

    /// <summary>
    /// Both bounds are inclusive: von=2005, bis=2010 matches every year from 2005 through 2010.
    /// </summary>
    private static bool IsActiveIn(XElement politElement, int year)
    {
        return (int)politElement.Attribute("von") <= year && (int)politElement.Attribute("bis") >= year;
    }

    private string name;

    public string Name
    {
        get
        {
            return name;
        }
        private set
        {
            name = value;
        }
    }

    private int startYear;

    public int StartYear
    {
        get
        {
            return startYear;
        }
        private set
        {
            startYear = value;
        }
    }

    private int endYear;

    public int EndYear
    {
        get
        {
            return endYear;
        }
        private set
        {
            endYear = value;
        }
    }

    private int statisticalId;

    public int StatisticalId
    {
        get
        {
            return statisticalId;
        }
        private set
        {
            statisticalId = value;
        }
    }

    private int newStatisticalId;

    public int NewStatisticalId
    {
        get
        {
            return newStatisticalId;
        }
        private set
        {
            newStatisticalId = value;
        }
    }

    private TaxRates taxRates;

    internal TaxRates TaxRates
    {
        get
        {
            return taxRates;
        }
        private set
        {
            taxRates = value;
        }
    }

    private PeriodSet reformedChurch;

    internal PeriodSet ReformedChurch
    {
        get
        {
            return reformedChurch;
        }
        private set
        {
            reformedChurch = value;
        }
    }

    private PeriodSet romanCatholicChurch;

    internal PeriodSet RomanCatholicChurch
    {
        get
        {
            return romanCatholicChurch;
        }
        private set
        {
            romanCatholicChurch = value;
        }
    }

    private PeriodSet christianCatholicChurch;

    internal PeriodSet ChristianCatholicChurch
    {
        get
        {
            return christianCatholicChurch;
        }
        private set
        {
            christianCatholicChurch = value;
        }
    }

    private PeriodSet jewishChurch;

    internal PeriodSet JewishChurch
    {
        get
        {
            return jewishChurch;
        }
        private set
        {
            jewishChurch = value;
        }
    }

    private PeriodSet otherChurches;

    internal PeriodSet OtherChurches
    {
        get
        {
            return otherChurches;
        }
        private set
        {
            otherChurches = value;
        }
    }

    /// <summary>
    /// Any enum value not listed here falls to OtherChurches.
    /// </summary>
    internal PeriodSet ChurchFor(EnmDenomination denomination)
    {
        switch (denomination)
        {
            case EnmDenomination.ChristianCatholic:
                return ChristianCatholicChurch;
            case EnmDenomination.Protestant:
                return ReformedChurch;
            case EnmDenomination.RomanCatholic:
                return RomanCatholicChurch;
            case EnmDenomination.Jewish:
                return JewishChurch;
            default:
                return OtherChurches;
        }
    }

    /// <summary>
    /// Example: name 'A', years 2000 and 2100, id 42 gives 'A, 2000-2100, 42'.
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0}, {1}-{2}, {3}", Name, StartYear, EndYear, StatisticalId);
    }
}
