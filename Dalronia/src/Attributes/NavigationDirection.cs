/*
 * Parses one of two keywords, "next" or "prev", by table lookup. Any other text is reported as an
 * unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class NavigationDirection : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Next = 0;
        public const int Prev = 1;
        /// <summary>
        /// "next" pairs with 0 (Next) and "prev" with 1 (Prev). A spelled-out "previous" is not
        /// listed.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "next", 
			1, "prev"});
        public NavigationDirection()
        {
        }

        internal NavigationDirection(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // Fails for anything other than the two entries.
            if (!TryParseKeyword(context, node, values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
