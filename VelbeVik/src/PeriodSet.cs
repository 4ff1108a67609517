/*
 * Builds one ReligiousPeriod per child element with the given name and finds the period covering a
 * year. The constructor records the lowest FromYear and highest ToYear, both 0 when no period
 * exists, and FindPeriod can clamp a year into that range before taking the first covering period.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;

internal class PeriodSet
{
    private readonly int minYear;

    private readonly int maxYear;

    private readonly string description;

    private readonly List<ReligiousPeriod> ChurchTaxTimeTable = new List<ReligiousPeriod>();

    #region Constructors
    public PeriodSet(XElement xearnedIncomeElement, string entityName, string entityDescription, bool isGer)
    {
        description = entityDescription;

        foreach (XElement xelement in xearnedIncomeElement.Elements(entityName))
        {
            ChurchTaxTimeTable.Add(new ReligiousPeriod(xelement, isGer));
        }

        if (ChurchTaxTimeTable.Count > 0)
        {
            minYear = ChurchTaxTimeTable.Min(n => n.FromYear);
            maxYear = ChurchTaxTimeTable.Max(n => n.ToYear);
            return;
        }

        minYear = 0;
        maxYear = 0;
    }
    #endregion Constructors

    public ReligiousPeriod FindPeriod(int year, bool clampToRange)
    {
        // Example: with periods 2010-2015 and 2016-2020, year 2025 clamps to 2020 and finds the
        // second period; unclamped it returns null.
        if (clampToRange)
        {
            year = Math.Max(year, minYear);
            year = Math.Min(year, maxYear);
        }

        return ChurchTaxTimeTable.FirstOrDefault(n => n.FromYear <= year && n.ToYear >= year);
    }

    public override string ToString()
    {
        return string.Format("{0}: {1} entries between {2} - {3}", description, ChurchTaxTimeTable.Count, minYear, maxYear);
    }
}
