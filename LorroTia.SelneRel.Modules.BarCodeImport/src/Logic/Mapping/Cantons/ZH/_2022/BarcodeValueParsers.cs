using System;
using System.Globalization;

namespace LorroTia.SelneRel.Modules.BarCodeImport.Logic.Mapping.Cantons.ZH._2022
{
    /// <summary>
    /// The value type code of a block of the coded barcode content (contentExtensionListOfScanner,
    /// xmlContentClasses_2022). No file names a member: the codes are kept as the numbers the content holds.
    /// </summary>
    internal enum btValueType
    {
    }

    /// <summary>
    /// Reads a value type code of the coded content: its number, or null when the entry holds none.
    /// </summary>
    internal sealed class BarcodeValueTypeParser
    {
        public static readonly BarcodeValueTypeParser Default = new BarcodeValueTypeParser();

        public btValueType? Parse(string value)
        {
            return int.TryParse(value?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int code) ? (btValueType)code : (btValueType?)null;
        }
    }

    /// <summary>
    /// Reads a creation time of the coded content (a compact or ISO date and time, or a Swiss date);
    /// null when the entry holds none.
    /// </summary>
    internal sealed class BarcodeDateParser
    {
        public static readonly BarcodeDateParser Default = new BarcodeDateParser();

        private static readonly string[] Formats =
        {
            "yyyyMMddHHmmss", "yyyyMMddHHmm", "yyyyMMdd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd",
            "dd.MM.yyyy HH:mm:ss", "dd.MM.yyyy HH:mm", "dd.MM.yyyy"
        };

        public DateTime? Parse(string value)
        {
            return DateTime.TryParseExact(value?.Trim(), Formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date) ? date : (DateTime?)null;
        }
    }
}
