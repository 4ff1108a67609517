/*
 * Maps eight keywords, "bottomMargin" through "topMargin", to integers that the constants below
 * repeat. Parse sends anything the table lacks to ReportUnknownValue with the node, line info and
 * parse context.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class PageSpacingBasis : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int BottomMargin = 8;
        /// <summary>
        /// "bottomMargin" is first yet takes 8, and the rest count 1 to 7 in list order. So "line"
        /// is 2 (Line), "topMargin" is 7 (TopMargin), and 0 is never produced.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 8, "bottomMargin", 1, "insideMargin", 2, "line", 3, "margin", 4, "outsideMargin", 5, "page", 6, "paragraph", 7, "topMargin" });
        public const int InsideMargin = 1;
        public const int Line = 2;
        public const int Margin = 3;
        public const int OutsideMargin = 4;
        public const int Page = 5;
        public const int Paragraph = 6;
        public const int TopMargin = 7;

        public PageSpacingBasis()
        {
        }

        internal PageSpacingBasis(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
