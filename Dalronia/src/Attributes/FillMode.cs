/*
 * Parses one of three keywords, "cycle", "repeat" or "span", by table lookup, and reports any
 * other text as unknown.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class FillMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Cycle = 0;
        public const int Repeat = 1;
        public const int Span = 2;
        /// <summary>
        /// Pairs 0, 1 and 2 with "cycle", "repeat" and "span", the values of Cycle, Repeat and
        /// Span.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "cycle", 
			1, "repeat", 
			2, "span"});
        public FillMode()
        {
        }

        internal FillMode(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Only a match in the table is accepted.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
