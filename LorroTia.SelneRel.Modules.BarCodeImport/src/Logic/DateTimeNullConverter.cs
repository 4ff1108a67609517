using System;
using System.Globalization;


namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Class for converting datetime null values.
    /// <remarks>It is a singleton.</remarks>
    /// </summary>
    internal class DateTimeNullConverter
    {
        /// <summary>
        /// The convert
        /// </summary>
        private static DateTimeNullConverter _convert;

        /// <summary>
        /// Prevents a default instance of the <see cref="DateTimeNullConverter"/> class from being created.
        /// <remarks>It is a singleton.</remarks>
        /// </summary>
        private DateTimeNullConverter()
        {
        }


        /// <summary>
        /// Gets the instance of the converter.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static DateTimeNullConverter Instance
        {
            get
            {
                return _convert ?? (_convert = new DateTimeNullConverter());
            }
        }

        /// <summary>
        /// Converts the given string value into <see cref="T:System.Nullable`1" />.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>
        /// A converted value
        /// </returns>
        public  DateTime? GetDateTimeValue(string value)
        {
            // The compact barcode form "yyyyMMdd" is tried first with the invariant culture, so
            // "20230115" reads as 15 January 2023 whatever the machine culture.
            if (DateTime.TryParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
            {
                return dt;
            }
            else if (DateTime.TryParse(value, out dt))
            {
                return dt;
            }
            else
            {
                // ignore conversion error
            }
            // Null, blank and unreadable input all give null; no exception escapes.
            return null;
        }

        /// <summary>
        /// Gets the datetime value for laf date.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>A converted value</returns>
        public DateTime? GetDateTimeValueForLafDate(string value)
        {
            // This form uses day first: "15012023" gives 15 January 2023, and no culture-dependent
            // fallback is tried.
            if (string.IsNullOrWhiteSpace(value))
            {
                return null;
            }
            else if (DateTime.TryParseExact(value, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dt))
            {
                return dt;
            }
            

            return null;
        }
    }
}
