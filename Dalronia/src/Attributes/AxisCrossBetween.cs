/*
 * Parses an attribute whose only accepted values are "between" and "midCat", using a keyword
 * table. Text matching neither keyword is reported as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class AxisCrossBetween : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Between = 0;
        public const int MidCat = 1;
        /// <summary>
        /// The number before each keyword matches a constant: "midCat" is paired with 1, as MidCat
        /// is.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "between", 
			1, "midCat"});
        public AxisCrossBetween()
        {
        }

        internal AxisCrossBetween(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // A false result means the text matched neither keyword.
            if (!TryParseKeyword(context, node, values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
