/*
 * Parses one of three keywords, "content", "p" or "pg", by table lookup, and reports any other
 * text as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class ContentPartType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Content = 0;
        public const int Paragraph = 1;
        public const int PageGroup = 2;
        /// <summary>
        /// The short keywords map to longer constant names: "p" is Paragraph (1) and "pg" is
        /// PageGroup (2). They are separate entries, so "p" never stands for "pg".
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "content", 
			1, "p", 
			2, "pg"});
        public ContentPartType()
        {
        }

        internal ContentPartType(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Any text outside the three entries goes to ReportUnknownValue.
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
