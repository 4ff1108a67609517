/*
 * Accepts "clean" or "dirty", yielding 0 or 1 as the Clean and Dirty constants state. Any other
 * value goes to ReportUnknownValue with the node, line info and parse context.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class ProofState : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Clean = 0;
        /// <summary>
        /// Each number here must match its constant, since callers compare results against the
        /// constant.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "clean", 1, "dirty" });
        public const int Dirty = 1;

        public ProofState()
        {
        }

        internal ProofState(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
