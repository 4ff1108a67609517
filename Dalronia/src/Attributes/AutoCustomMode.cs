/*
 * Accepts one of two keywords, "auto" or "custom", by lookup in a small keyword table. Any other
 * text goes to ReportUnknownValue instead.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class AutoCustomMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Auto = 0;
        public const int Custom = 1;
        /// <summary>
        /// Pairs 0 with "auto" and 1 with "custom", the same numbers as the Auto and Custom
        /// constants.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "auto", 
			1, "custom"});
        public AutoCustomMode()
        {
        }

        internal AutoCustomMode(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // The table lookup alone decides success.
            if (!TryParseKeyword(context, node, values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
