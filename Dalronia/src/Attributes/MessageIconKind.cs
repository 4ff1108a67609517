/*
 * Accepts one of three keywords, "information", "stop" or "warning", through a keyword table, and
 * reports any other text as unknown.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class MessageIconKind : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Information = 0;
        public const int Stop = 1;
        public const int Warning = 2;
        /// <summary>
        /// Pairs 0, 1 and 2 with "information", "stop" and "warning", matching Information, Stop
        /// and Warning.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "information", 
			1, "stop", 
			2, "warning"});
        public MessageIconKind()
        {
        }

        internal MessageIconKind(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// The result rests entirely on the table lookup.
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
