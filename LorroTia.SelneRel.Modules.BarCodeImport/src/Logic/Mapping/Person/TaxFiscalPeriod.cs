/*
 * Turns a fiscal-period value from the barcode data into a nullable date. The value arrives as an
 * untyped object together with an optional element-name tag. Callers get the shared instance
 * through Instance and call importtaxFiscalPeriod, which keeps no state. The value's ToString text
 * is parsed with the current culture, so the same text can parse differently, or not at all, under
 * different regional settings.
 */
using ItemChoiceType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.ItemChoiceType;
namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Person
{
    using System;
    using System.Globalization;
    using DataImport = LorroTia.SelneRel.Modules.DataImport.DataModel;

    using BarCodeImport = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure;
    using BarCodeImportecH20132 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2013_2;
    using BarCodeImportecH20153 = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3;
    using BarCodeImportecH20150 = LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_4;

    internal class TaxFiscalPeriod
    {
        #region fields

        /// <summary>
        /// Created on the first read of Instance.
        /// </summary>
        private static readonly Lazy<TaxFiscalPeriod> instance = new Lazy<TaxFiscalPeriod>(() => new TaxFiscalPeriod());

        #endregion

        #region constructors

        private TaxFiscalPeriod()
        {
        }

        #endregion

        #region properties

        public static TaxFiscalPeriod Instance
        {
            get
            {
                return instance.Value;
            }
        }

        #endregion

        #region methods

        /// <summary>
        /// Returns null when the input is null or cannot be parsed as a date; otherwise gives a date.
        /// </summary>
        public System.Nullable<DateTime> importtaxFiscalPeriod(object taxFiscalPeriod, System.Nullable<ItemChoiceType> taxFiscalPeriodItemElementName)
        {
            // Null input returns before ToString is called, since calling it on a null reference
            // would throw.
            if (taxFiscalPeriod == null)
            {
                return default(System.Nullable<DateTime>);
            }

            // When parsing fails an unparseable value comes back as null.
            DateTime dateValue;
            // TryParse does not throw on bad text. It returns false and leaves dateValue at
            // DateTime.MinValue, which the return below never hands out.
            bool parsed = DateTime.TryParse(taxFiscalPeriod.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out dateValue);
            // For the tags year, yearMonth and yearMonthDay, the parsed date is returned as it is.
            // The tag neither trims nor checks the date, so a missing or different tag reaches the
            // same date through the final return.
            if (parsed && taxFiscalPeriodItemElementName.HasValue)
            {
                switch (taxFiscalPeriodItemElementName.Value)
                {
                    case ItemChoiceType.year:
                    case ItemChoiceType.yearMonth:
                    case ItemChoiceType.yearMonthDay:
                        return dateValue;
                }
            }

            // Reached when the tag is absent or is none of the three above, or when parsing
            // failed. For example, the text "abc" yields null, while any text TryParse accepts
            // yields that date.
            return parsed ? dateValue : default(System.Nullable<DateTime>);
        }

        #endregion
    }
}
