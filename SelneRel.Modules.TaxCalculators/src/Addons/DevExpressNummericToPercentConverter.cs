using LorroTia.EvriVia.WpfControls.Converter;
using System;
using System.Globalization;

namespace LorroTia.SelneRel.Modules.TaxCalculators.Addons
{
    /// <summary>
    /// Prozent-Konverter, der bei Konvertierungsfehlern den ursprünglichen Wert unverändert zurückgibt
    /// </summary>
    public class DevExpressNummericToPercentConverter : NumericToPercentDisplayConverter
    {
        /// <summary>
        /// Konvertierung mit Fallback auf den Eingangswert
        /// </summary>
        /// <param name="value">Zu konvertierender Wert</param>
        /// <param name="targetType">Zieltyp der Konvertierung</param>
        /// <param name="parameter">Optionaler Konverter-Parameter</param>
        /// <param name="culture">Kultur für <see cref="IFormatProvider"/> der Konvertierung</param>
        /// <returns>Konvertierter Wert oder bei Fehler der Eingangswert</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Any exception from the base conversion is swallowed.
                return base.Convert(value, targetType, parameter, culture);
            }
            catch (Exception)
            {
                // On failure the input value is returned unchanged, so the binding shows the raw
                // value instead of failing.
                return value;
            }
        }
    }
}
