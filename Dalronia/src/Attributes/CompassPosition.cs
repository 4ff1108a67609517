/*
 * Maps nine keywords, "b" through "tr", to the integers 0 to 8 stored in the constants. Parse
 * sends any value not found in that table to ReportUnknownValue, along with the node and its line
 * info.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class CompassPosition : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int B = 0;
        /// <summary>
        /// Numbering follows the alphabetical keyword order: "ctr" is 3 as Center, "l" is 4 as Left
        /// and "r" is 5 as R.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "b", 1, "bl", 2, "br", 3, "ctr", 4, "l", 5, "r", 6, "t", 7, "tl", 8, "tr" });
        public const int BottomLeft = 1;
        public const int BottomRight = 2;
        public const int Center = 3;
        public const int Left = 4;
        public const int R = 5;
        public const int T = 6;
        public const int TopLeft = 7;
        public const int TopRight = 8;

        public CompassPosition()
        {
        }

        internal CompassPosition(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
