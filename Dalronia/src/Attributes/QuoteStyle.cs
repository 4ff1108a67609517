/*
 * Maps "doubleQuote", "none" and "singleQuote" to 0, 1 and 2 as the constants record. Parse
 * reports any other value through ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class QuoteStyle : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int DoubleQuote = 0;
        /// <summary>
        /// The list is alphabetical, which puts "none" between the two quote keywords at 1, the
        /// None constant.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "doubleQuote", 1, "none", 2, "singleQuote" });
        public const int None = 1;
        public const int SingleQuote = 2;

        public QuoteStyle()
        {
        }

        internal QuoteStyle(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
        {
        }

        /// <summary>
        /// Parse stores nothing; a match is left to TryParseKeyword.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, this.keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
