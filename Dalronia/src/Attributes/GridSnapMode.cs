/*
 * Accepts one of four keywords through a keyword table, "default" to "snapToChars". Any other text
 * is reported as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class GridSnapMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Default = 0;
        public const int Lines = 1;
        public const int LinesAndChars = 2;
        public const int SnapToChars = 3;
        /// <summary>
        /// "lines" (1) and "linesAndChars" (2) are separate entries. Text is paired with a number
        /// only when it matches an entry in full.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "default", 
			1, "lines", 
			2, "linesAndChars", 
			3, "snapToChars"});
        public GridSnapMode()
        {
        }

        internal GridSnapMode(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// A failed lookup passes the node, line info and context on to ReportUnknownValue.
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
