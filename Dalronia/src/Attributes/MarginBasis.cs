/*
 * Maps eight keywords, "character" through "rightMargin", to the integers in the constants below.
 * Parse sends any value missing from the table to ReportUnknownValue with its node and line info.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class MarginBasis : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Character = 8;
        /// <summary>
        /// "character" comes first but takes 8, and the others count 1 to 7 in order, so "margin"
        /// gives 4 (Margin) and nothing gives 0.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 8, "character", 1, "column", 2, "insideMargin", 3, "leftMargin", 4, "margin", 5, "outsideMargin", 6, "page", 7, "rightMargin" });
        public const int Column = 1;
        public const int InsideMargin = 2;
        public const int LeftMargin = 3;
        public const int Margin = 4;
        public const int OutsideMargin = 5;
        public const int Page = 6;
        public const int RightMargin = 7;

        public MarginBasis()
        {
        }

        internal MarginBasis(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, this.keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
