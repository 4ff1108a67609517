/*
 * Accepts "add" or "delete", yielding 0 or 1 as the Add and Delete constants record. Any other
 * value is passed, with its node, line info and parse context, to ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class RevisionAction : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Add = 0;
        /// <summary>
        /// Each number must stay equal to its constant, so that callers comparing by name see the
        /// same value.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "add", 1, "delete" });
        public const int Delete = 1;

        public RevisionAction()
        {
        }

        internal RevisionAction(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
