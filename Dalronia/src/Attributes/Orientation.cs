/*
 * Accepts the abbreviated keywords "horz" and "vert" through a keyword table, and reports any
 * other text as unknown.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class Orientation : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;
        /// <summary>
        /// "horz" pairs with Horizontal (0) and "vert" with Vertical (1). The full words are not
        /// entries.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "horz", 
			1, "vert"});
        public Orientation()
        {
        }

        internal Orientation(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // Only the two abbreviations pass the lookup.
            if (!TryParseKeyword(context, node, values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
