/*
 * Parses one of three keywords, "autoZero", "max" or "min", by looking the text up in a keyword
 * table. On a miss it reports the value as unknown.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class AxisCrossType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int AutoZero = 0;
        public const int Max = 1;
        public const int Min = 2;
        /// <summary>
        /// Numbers follow the constants above: "autoZero" is 0, "max" is 1 and "min" is 2.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "autoZero", 
			1, "max", 
			2, "min"});
        public AxisCrossType()
        {
        }

        internal AxisCrossType(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Line info and the parse context are used only on the failure path, where they are passed
        /// to ReportUnknownValue.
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
