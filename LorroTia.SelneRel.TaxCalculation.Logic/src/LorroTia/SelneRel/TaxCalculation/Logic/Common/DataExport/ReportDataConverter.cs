using System;
using System.Globalization;
using System.Xml;
using System.Xml.Linq;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Common.DataExport
{
    /// <summary>
    /// Writes an export tree as the XML the report engine reads: one element per entry, named by
    /// its key, leaves holding their value in invariant culture.
    /// </summary>
    public class ReportDataConverter
    {
        private static readonly ReportDataConverter instance = new ReportDataConverter();

        private ReportDataConverter()
        {
        }

        public static ReportDataConverter Instance => instance;

        public string Convert(HierarchicalExportEntry entry)
        {
            if (entry == null)
                throw new ArgumentNullException(nameof(entry));

            return new XDocument(ToElement(entry)).ToString();
        }

        private static XElement ToElement(HierarchicalExportEntry entry)
        {
            // Keys may hold characters that are invalid in XML names. Encoding escapes them, so a
            // space becomes "_x0020_".
            var element = new XElement(XmlConvert.EncodeLocalName(entry.Key));
            if (entry.IsLeaf)
            {
                element.Value = ToText(entry.Value);
            }
            else
            {
                foreach (var child in entry.Children)
                    element.Add(ToElement(child));
            }

            return element;
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                // A null leaf becomes an empty element.
                case null:
                    return string.Empty;
                case bool flag:
                    // Gives lowercase "true"/"false", where bool.ToString gives "True".
                    return XmlConvert.ToString(flag);
                case DateTime date:
                    // Unspecified mode writes the date with no time-zone suffix, whatever the
                    // DateTime's Kind. This case must stay ahead of IFormattable, which DateTime
                    // also matches.
                    return XmlConvert.ToString(date, XmlDateTimeSerializationMode.Unspecified);
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                default:
                    return value.ToString();
            }
        }
    }
}
