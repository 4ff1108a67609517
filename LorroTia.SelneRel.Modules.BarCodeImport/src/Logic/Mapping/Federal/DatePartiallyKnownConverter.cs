using System;
using System.Globalization;
using ItemChoiceType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.ItemChoiceType;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Federal
{
    /// <summary>
    /// Reads an eCH date of which only the year, or the year and month, may be known: a partly
    /// known date falls on the first day of its month or year.
    /// </summary>
    internal class DatePartiallyKnownConverter
    {
        private static readonly Lazy<DatePartiallyKnownConverter> instance = new Lazy<DatePartiallyKnownConverter>(() => new DatePartiallyKnownConverter());

        private DatePartiallyKnownConverter()
        {
        }

        public static DatePartiallyKnownConverter Instance => instance.Value;

        public DateTime? Convert(object date, ItemChoiceType? elementName)
        {
            switch (elementName)
            {
                case ItemChoiceType.yearMonthDay:
                    return date as DateTime?;
                case ItemChoiceType.yearMonth:
                    return Parse(date as string, "yyyy-MM");
                case ItemChoiceType.year:
                    return Parse(date as string, "yyyy");
                default:
                    return null;
            }
        }

        private static DateTime? Parse(string date, string format)
        {
            return DateTime.TryParseExact(date, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ? result : (DateTime?)null;
        }
    }
}
