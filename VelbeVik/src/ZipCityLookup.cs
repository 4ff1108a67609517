/*
 * Finds postal-code and city entries for a year. FindZipCities resolves the year, loads that
 * year's list, then narrows it by city prefix, by zip prefix or exact zip, by FSO number and by an
 * optional limit. The filters are chained lazily and run only when the final list is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelbeVik.Calculations.Common;
using VelbeVik.Exceptions;
using VelbeVik.Interface.BusinessObjects;

internal static class ZipCityLookup
{
    public static List<ZipCity> FindZipCities(ZipCityLookupParameter args)
    {
        if (args == null)
            args = new ZipCityLookupParameter();

        int year = ResolveYear(args.Year);
        IList<ZipCity> source = VelbeVik.TaxCalculator.Default.GetZipCities(year);

        // A null or empty source throws, whereas filters that match nothing simply return an empty
        // list.
        if (source == null || source.Count == 0)
            throw new NoDataForCantonInYearException();

        var result = FilterByZipAndCity(args.Zip, args.City, source);
        result = FilterByFsoCode(args.FsoNumber, result);

        // Only a positive limit truncates the result; a null, zero or negative limit returns every
        // match.
        if (args.Limit.HasValue && args.Limit.Value > 0)
            result = result.Take(args.Limit.Value);

        return result.ToList();
    }

    private static IEnumerable<ZipCity> FilterByZipAndCity(int? zip, string city, IEnumerable<ZipCity> source)
    {
        int pow = 0;
        int min = 0;

        if (!String.IsNullOrWhiteSpace(city))
            source = source.Where(p => p.City != null && p.City.StartsWith(city, StringComparison.InvariantCultureIgnoreCase));

        // A zip shorter than four digits acts as a prefix. For example, 80 has two digits, so min
        // is 100, and entries from 8000 up to 8099 match. A zip of four or more digits matches
        // exactly.
        if (zip != null)
        {
            pow = GetDigitCount(zip.Value);

            var min1 = zip.Value;
            var min2 = zip.Value + 1;

            if (pow < 4)
            {
                min = (int)Math.Pow(10, 4 - pow);
                min1 = zip.Value * min;
                min2 = (min1 + min);
            }

            source = source.Where(p => p.Zip >= min1 && p.Zip < min2);
        }

        return source;
    }

    private static IEnumerable<ZipCity> FilterByFsoCode(int? fsoCode, IEnumerable<ZipCity> source)
    {
        if (fsoCode != null)
            source = source.Where(p => p.Bfs == (short)fsoCode.Value);

        return source;
    }

    /// <summary>
    /// The logarithm of zero is negative infinity, so zero is handled separately and counted as one
    /// digit.
    /// </summary>
    private static int GetDigitCount(int number)
    {
        if (number != 0)
        {
            return Convert.ToInt32(Math.Floor(Math.Log10(Math.Abs(number))) + 1);
        }

        return 1;
    }

    /// <summary>
    /// A null or zero year falls back to the current year from the local date.
    /// </summary>
    private static int ResolveYear(int? year) =>
                year != null && year != 0
                    ? year.Value
                    : DateTime.Today.Year;
}
