/*
 * Accepts the two keywords "indent" and "margin", yielding 2 and 1 as the Indent and Margin
 * constants state. Anything else is reported through ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class IndentationMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Indent = 2;
        /// <summary>
        /// "indent" is listed first yet maps to 2, so no keyword here produces 0 and a value does
        /// not follow its list position.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 2, "indent", 1, "margin" });
        public const int Margin = 1;

        public IndentationMode()
        {
        }

        internal IndentationMode(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, this.keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
