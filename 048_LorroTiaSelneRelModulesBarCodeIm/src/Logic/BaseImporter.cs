using System;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Base of the importers over a scanned document of type <typeparamref name="TDocument"/>
    /// (VaudtaxImporter : BaseImporter&lt;File&gt;). Written from its caller: only the text conversions it calls,
    /// done by the part's own converters.
    /// </summary>
    internal abstract class BaseImporter<TDocument>
    {
        /// <summary>
        /// The date of a field's text; null when the text holds none.
        /// </summary>
        protected DateTime? FormatToDate(string value)
        {
            return DateTimeNullConverter.Instance.GetDateTimeValue(value);
        }

        /// <summary>
        /// The whole number of a field's text; 0 when the text holds none.
        /// </summary>
        protected int FormatToInt(string value)
        {
            return IntConverter.Instance.GetIntValue(value);
        }

        /// <summary>
        /// The amount of a field's text; 0 when the text holds none.
        /// </summary>
        protected decimal FormatToDecimal(string value)
        {
            return DecimalConverter.Instance.GetDecimalValue(value);
        }
    }
}
