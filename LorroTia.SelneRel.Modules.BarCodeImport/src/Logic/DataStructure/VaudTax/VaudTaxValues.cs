using System;
using System.Globalization;
using LorroTia.SelneRel.Modules.DataImport.DataModel;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.VaudTax
{
    /// <summary>
    /// Reads the texts of a VaudTax file: the tax period, ISO dates and amounts.
    /// </summary>
    internal static class VaudTaxValues
    {
        /// <summary>
        /// The year of the file's period attribute ("2023" or a date of that year); 0 when it holds none.
        /// </summary>
        public static int GetPeriodYear(this string period)
        {
            return period != null && period.Length >= 4 && int.TryParse(period.Substring(0, 4), NumberStyles.None, CultureInfo.InvariantCulture, out int year) ? year : 0;
        }

        /// <summary>
        /// The date of an ISO text (yyyy-MM-dd); null when the text is empty or no such date.
        /// </summary>
        public static DateTime? MapIsoStringOnDateTimeNullAble(this string value)
        {
            return DateTime.TryParseExact(value, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date : (DateTime?)null;
        }

        /// <summary>
        /// The amount of a field's text (invariant culture); 0 when the text is empty or holds none.
        /// </summary>
        public static decimal ToDecimal(this string value)
        {
            return DecimalConverter.Instance.GetDecimalValue(value);
        }

        /// <summary>
        /// The partnership of a marital status field, its text an eCH-0011 code read by BarCodeConverter: married
        /// gives a marriage, a registered partnership a registered one, any other code or text single (RetrieverVaudTax).
        /// </summary>
        public static PartnershipType TranslateMaritalStatus(this field field, DossierSetup dossierSetup)
        {
            BarCodeConverter.TryConvert(field.Value, out CivilStateType civilState);
            return civilState == CivilStateType.Married ? PartnershipType.Marriage
                : civilState == CivilStateType.Regpartnership ? PartnershipType.Registered : PartnershipType.Single;
        }

        /// <summary>
        /// The date a marital status field gives for its status (its date attribute); null when it holds none.
        /// </summary>
        public static DateTime? GetMaritalStatusSince(this field field)
        {
            return field.date.MapIsoStringOnDateTimeNullAble();
        }
    }
}
