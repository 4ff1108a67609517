/*
 * Maps "gramEnd", "gramStart", "spellEnd" and "spellStart" to 0 through 3, the values of the four
 * constants. Parse passes any other value on to ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class ProofErrorType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int GrammarEnd = 0;
        public const int GrammarStart = 1;
        /// <summary>
        /// Numbers follow alphabetical keyword order, so the end keywords come before the start
        /// ones: "gramEnd" gives 0 (GrammarEnd) and "spellStart" gives 3 (SpellStart).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "gramEnd", 1, "gramStart", 2, "spellEnd", 3, "spellStart" });
        public const int SpellEnd = 2;
        public const int SpellStart = 3;

        public ProofErrorType()
        {
        }

        internal ProofErrorType(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
