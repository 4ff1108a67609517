/*
 * Accepts the short keywords "bg" and "sp" by table lookup and reports any other text as an
 * unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class BackgroundOrShape : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Background = 0;
        public const int Shape = 1;
        /// <summary>
        /// The keywords are shorter than the constant names: "bg" pairs with Background (0) and
        /// "sp" with Shape (1).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "bg", 
			1, "sp"});
        public BackgroundOrShape()
        {
        }

        internal BackgroundOrShape(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // A value such as "background" is not in the table, so it fails here.
            if (!TryParseKeyword(context, node, values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
