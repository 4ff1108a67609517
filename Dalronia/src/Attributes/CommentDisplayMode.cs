/*
 * Parses one of three keywords, each starting with "comm", through a keyword table, and reports
 * any other text as unknown.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class CommentDisplayMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int CommentIndAndComment = 0;
        public const int CommentIndicator = 1;
        public const int CommentNone = 2;
        /// <summary>
        /// The keywords are shortened forms of the constant names: "commIndicator" is
        /// CommentIndicator (1) and "commNone" is CommentNone (2).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "commIndAndComment", 
			1, "commIndicator", 
			2, "commNone"});
        public CommentDisplayMode()
        {
        }

        internal CommentDisplayMode(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// A miss in the table leads straight to the unknown-value report.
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
