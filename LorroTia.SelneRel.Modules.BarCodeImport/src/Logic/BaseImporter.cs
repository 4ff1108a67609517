using System;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic
{
    /// <summary>
    /// Base of the Vaud barcode importer VaudTaxImporter over a scanned document of type <typeparamref name="TDocument"/>
    /// (VaudTaxImporter : BaseImporter&lt;File&gt;; its parts were written under other base names too). Written from its callers: only the
    /// text conversions they call, done by the part's own converters.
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
