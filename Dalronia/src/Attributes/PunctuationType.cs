/*
 * Parses one of five punctuation keywords by table lookup and reports text outside the table as an
 * unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class PunctuationType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Colon = 0;
        public const int EmDash = 1;
        public const int EnDash = 2;
        public const int Hyphen = 3;
        public const int Period = 4;
        /// <summary>
        /// Numbers follow the constants: "colon" is 0, "emDash" is 1, "enDash" is 2, "hyphen" is 3
        /// and "period" is 4. "emDash" and "enDash" are separate entries that differ by one letter.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "colon", 
			1, "emDash", 
			2, "enDash", 
			3, "hyphen", 
			4, "period"});
        public PunctuationType()
        {
        }

        internal PunctuationType(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// A miss in the table sends the node and location to ReportUnknownValue.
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
