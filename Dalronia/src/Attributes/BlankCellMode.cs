/*
 * Parses one of three keywords, "gap", "span" or "zero", through a keyword table, and reports any
 * other text as unknown.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class BlankCellMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Gap = 0;
        public const int Span = 1;
        public const int Zero = 2;
        /// <summary>
        /// Pairs 0, 1 and 2 with "gap", "span" and "zero", matching the Gap, Span and Zero
        /// constants.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "gap", 
			1, "span", 
			2, "zero"});
        public BlankCellMode()
        {
        }

        internal BlankCellMode(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // Only text found in the table counts as a match; everything else falls through to the
            // report.
            if (!TryParseKeyword(context, node, values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
