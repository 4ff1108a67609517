/*
 * Parses a paper or screen size keyword into one of sixteen codes, 0 to 15, declared as constants.
 * Parse matches the text against the keyword table and reports anything else as an unknown value.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class PaperSize : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// The keyword for this code is "35mm"; a C# identifier cannot begin with a digit, so the
        /// constant is spelled out as ThirtyFiveMm.
        /// </summary>
        public
        const int ThirtyFiveMm = 0;
        public
        const int A3 = 1;
        public
        const int A4 = 2;
        /// <summary>
        /// The ISO and JIS variants of B4 and B5 are separate codes, 3 to 6, with keywords "B4ISO",
        /// "B4JIS", "B5ISO" and "B5JIS".
        /// </summary>
        public
        const int B4Iso = 3;
        public
        const int B4Jis = 4;
        public
        const int B5Iso = 5;
        public
        const int B5Jis = 6;
        public
        const int Banner = 7;
        public
        const int Custom = 8;
        public
        const int HagakiCard = 9;
        public
        const int Ledger = 10;
        public
        const int Letter = 11;
        public
        const int Overhead = 12;
        public
        const int Screen16x10 = 13;
        public
        const int Screen16x9 = 14;
        public
        const int Screen4x3 = 15;

        /// <summary>
        /// Keywords mix upper case ("A3", "B4ISO") with camelCase ("hagakiCard", "screen16x10");
        /// each number matches the constant of the same name, and the last pair gives "screen4x3"
        /// the code 15.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "35mm", 1, "A3", 2, "A4", 3, "B4ISO", 4, "B4JIS", 5, "B5ISO", 6, "B5JIS", 7, "banner", 8, "custom", 9, "hagakiCard", 10, "ledger", 11, "letter", 12, "overhead", 13, "screen16x10", 14, "screen16x9", 15, "screen4x3" });

        public PaperSize() { }

        internal PaperSize(Tag tag, Tag ownerTag)
            : base(tag, ownerTag)
        { }

        public
        override
        void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
