/*
 * Maps the four keywords "align", "arc", "callout" and "connector" to 0 through 3, the values of
 * the constants below. Parse calls ReportUnknownValue only when TryParseKeyword finds no match.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class ConnectorKind : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Align = 0;
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "align", 1, "arc", 2, "callout", 3, "connector" });
        public const int Arc = 1;
        public const int Callout = 2;
        public const int Connector = 3;

        public ConnectorKind()
        {
        }

        /// <summary>
        /// The tag pair is only forwarded to the base class. The keyword table comes out the same
        /// because the field initializer runs whichever constructor is used.
        /// </summary>
        internal ConnectorKind(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
