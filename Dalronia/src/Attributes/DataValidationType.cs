/*
 * Parses one of eight validation keywords, from "custom" to "whole", through a keyword table. Any
 * other text is reported as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class DataValidationType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Custom = 0;
        public const int Date = 1;
        public const int Decimal = 2;
        public const int List = 3;
        public const int None = 4;
        public const int TextLength = 5;
        public const int Time = 6;
        public const int Whole = 7;
        /// <summary>
        /// Numbers 0 to 7 follow the constants. "none" is a listed entry (4, None), and
        /// "textLength" pairs with 5, TextLength.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "custom", 
			1, "date", 
			2, "decimal", 
			3, "list", 
			4, "none", 
			5, "textLength", 
			6, "time", 
			7, "whole"});
        public DataValidationType()
        {
        }

        internal DataValidationType(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// A failed lookup is the only route to ReportUnknownValue.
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
