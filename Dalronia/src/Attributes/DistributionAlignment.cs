/*
 * Maps six keywords, "center" to "rightVertical", onto 0 through 5 as the constants record. Parse
 * passes a value the table lacks to ReportUnknownValue with the node, line info and parse context.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class DistributionAlignment : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Center = 0;
        /// <summary>
        /// "right" and "rightVertical" are separate entries with the values 4 and 5, matching Right
        /// and RightVertical.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "center", 1, "distributeLetter", 2, "distributeSpace", 3, "left", 4, "right", 5, "rightVertical" });
        public const int DistributeLetter = 1;
        public const int DistributeSpace = 2;
        public const int Left = 3;
        public const int Right = 4;
        public const int RightVertical = 5;

        public DistributionAlignment()
        {
        }

        internal DistributionAlignment(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
        {
        }

        /// <summary>
        /// Parse itself stores nothing; any record of a match is left to TryParseKeyword.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, this.keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
