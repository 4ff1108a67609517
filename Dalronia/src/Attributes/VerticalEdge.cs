/*
 * Accepts the single-letter keywords "b" and "t" through a keyword table, and reports any other
 * text as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class VerticalEdge : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Bottom = 0;
        public const int Top = 1;
        /// <summary>
        /// "b" pairs with Bottom (0) and "t" with Top (1). The full words are not entries.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "b", 
			1, "t"});
        public VerticalEdge()
        {
        }

        internal VerticalEdge(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // Only the two letters pass the lookup.
            if (!TryParseKeyword(context, node, values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
