/*
 * Turns an untyped value holding a document expiry date into a nullable DateTime, reached through
 * one lazily created shared instance. The value's text is parsed with the current culture; null or
 * unparsable input gives null, and otherwise the parsed date is returned.
 */
using System.Globalization;
using System;
using LorroTia.SelneRel.Modules.BarCodeImport.Logic.DataStructure.eCH._0119_3;
using ItemChoiceType = LorroTia.SelneRel.Modules.BarCodeImport.DataStructure.eCH._2015_3.ItemChoiceType;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022
{
    internal class OfficialDocuments
    {
        #region Fields

        /// <summary>
        /// Lazy&lt;T&gt; built without a mode option is thread-safe, so the instance is created
        /// once, on the first read of Instance.
        /// </summary>
        private static readonly Lazy<OfficialDocuments> _instance = new Lazy<OfficialDocuments>(() => new OfficialDocuments());

        #endregion

        #region Constructors

        private OfficialDocuments()
        {
        }

        #endregion

        #region Properties

        public static OfficialDocuments Instance => _instance.Value;

        #endregion

        #region GetOfficialDocumentExpiry

        public DateTime? GetOfficialDocumentExpiry(object objValue, ItemChoiceType? itemType)
        {
            if (objValue == null)
            {
                return null;
            }

            // Parsing follows the current culture and uses no style flags, so a date-only text
            // such as "2030-12-31" yields 31 December 2030 at midnight.
            if (!DateTime.TryParse(objValue.ToString(), CultureInfo.CurrentCulture, DateTimeStyles.None, out var dtmExpiry))
            {
                return null;
            }

            if (itemType == null)
            {
                return dtmExpiry;
            }

            switch (itemType)
            {
                case ItemChoiceType.year:
                    break;

                case ItemChoiceType.yearMonth:
                    break;

                case ItemChoiceType.yearMonthDay:
                    break;
            }

            return dtmExpiry;
        }

        #endregion
    }
}
