/*
 * Holds an asset limit for a range of years, with separate amounts by household type and a flag.
 * It can be built empty and filled through public setters, or read from an XML element.
 */
using VelbeVik.Calculations.MaintenancePayments.Model;
using System.Xml.Linq;

namespace VelbeVik
{
    public class AssetsLimit
    {
        public int YearFrom { get; set; }

        public int YearTo { get; set; }

        public decimal AmountSingle { get; set; }

        public decimal AmountMonoparental { get; set; }

        public decimal AmountMarried { get; set; }

        public bool IsConsideringSocialDeduction { get; set; }

        public AssetsLimit() { }

        public AssetsLimit(XElement xAssetsLimit)
        {
            // Attribute names come from nameof, so they equal the property names; renaming a
            // property also changes the attribute the XML must carry.
            YearFrom = AttributeReader.GetRequiredInt(xAssetsLimit, nameof(YearFrom));
            
            YearTo = AttributeReader.GetRequiredInt(xAssetsLimit, nameof(YearTo));

            // The three amounts fall back to 0, while the two years and the flag are required.
            AmountSingle = AttributeReader.GetDecimalOrDefault(xAssetsLimit, nameof(AmountSingle), 0);

            AmountMonoparental = AttributeReader.GetDecimalOrDefault(xAssetsLimit, nameof(AmountMonoparental), 0);

            AmountMarried = AttributeReader.GetDecimalOrDefault(xAssetsLimit, nameof(AmountMarried), 0);

            IsConsideringSocialDeduction = AttributeReader.GetRequiredBool(xAssetsLimit, nameof(IsConsideringSocialDeduction));
        }
    }
}
