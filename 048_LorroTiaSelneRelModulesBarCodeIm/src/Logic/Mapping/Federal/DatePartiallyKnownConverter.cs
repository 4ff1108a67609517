using System;
using System.Globalization;
using V3 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3;
using V4 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;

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

        public DateTime? Convert(object date, V3.ItemChoiceType? elementName)
        {
            switch (elementName)
            {
                case V3.ItemChoiceType.yearMonthDay:
                    return date as DateTime?;
                case V3.ItemChoiceType.yearMonth:
                    return Parse(date as string, "yyyy-MM");
                case V3.ItemChoiceType.year:
                    return Parse(date as string, "yyyy");
                default:
                    return null;
            }
        }

        public DateTime? Convert(object date, V4.ItemChoiceType? elementName)
        {
            return Convert(date, (V3.ItemChoiceType?)elementName);
        }

        private static DateTime? Parse(string date, string format)
        {
            return DateTime.TryParseExact(date, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result) ? result : (DateTime?)null;
        }
    }
}
