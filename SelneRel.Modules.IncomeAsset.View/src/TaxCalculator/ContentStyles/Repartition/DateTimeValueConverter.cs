using System;
using System.Globalization;
using System.Windows.Data;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ContentStyles.Repartition
{
    /// <summary>
    /// Converter der ein Datum in einen kurzen String wandelt (kurzes Datumsformat).
    /// </summary>
    internal class DateTimeValueConverter : IValueConverter
    {
        /// <summary>
        /// Konvertiert einen DateTime-Wert in einen kurzen Datumsstring
        /// </summary>
        /// <param name="value">Konvertierendes Objekt</param>
        /// <param name="targetType">Angabe, auf welchen Wert es der Typ von value zu ändern ist.</param>
        /// <param name="parameter">Optionaler Parameter</param>
        /// <param name="culture">Kulturspezifische Information</param>
        /// <returns>Konvertiertes Objekt</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only DateTime values are formatted; anything else, including null, passes through
            // unchanged.
            if (value is DateTime)
            {
                // ToShortDateString uses the current thread culture, not the culture parameter
                // passed in.
                return ((DateTime)value).ToShortDateString();
            }
            return value;
        }

        /// <summary>
        /// Rückkonvertierung wird nicht unterstützt
        /// </summary>
        /// <param name="value">Konvertierendes Objekt</param>
        /// <param name="targetType">Angabe, auf welchen Wert es der Typ von value zu ändern ist.</param>
        /// <param name="parameter">Optionaler Parameter</param>
        /// <param name="culture">Kulturspezifische Information</param>
        /// <returns>Konvertiertes Objekt</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converter; bindings that write back through it will throw.
            throw new NotImplementedException();
        }
    }
}
