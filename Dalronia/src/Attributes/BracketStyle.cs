/*
 * Parses a style keyword from a five-entry table ("angle" through "square"). Text that is not in
 * the table is reported as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class BracketStyle : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Angle = 0;
        public const int Curly = 1;
        public const int None = 2;
        public const int Round = 3;
        public const int Square = 4;
        /// <summary>
        /// "none" is a listed keyword paired with 2, the value of None. That text therefore parses
        /// successfully rather than being treated as absent.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "angle", 
			1, "curly", 
			2, "none", 
			3, "round", 
			4, "square"});
        public BracketStyle()
        {
        }

        internal BracketStyle(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Succeeds exactly when TryParseKeyword finds the text in the table.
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
