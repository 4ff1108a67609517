/*
 * Accepts the two keywords "A1" and "R1C1", yielding 0 and 1 as the A1 and R1C1 constants state.
 * Any other value is sent to ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class ReferenceStyle : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int A1 = 0;
        /// <summary>
        /// Both keywords are written in upper case; "A1" gives 0 and "R1C1" gives 1.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "A1", 1, "R1C1" });
        public const int R1C1 = 1;

        public ReferenceStyle()
        {
        }

        internal ReferenceStyle(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
