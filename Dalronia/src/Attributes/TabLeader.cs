/*
 * Maps "dot", "hyphen", "middleDot", "none" and "underscore" to integers that the constants below
 * repeat. Parse passes any other value to ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class TabLeader : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Dot = 5;
        /// <summary>
        /// "dot" is first but takes 5, and the rest count 1 to 4 in list order, so "none" is 3
        /// (None) and no keyword produces 0.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 5, "dot", 1, "hyphen", 2, "middleDot", 3, "none", 4, "underscore" });
        public const int Hyphen = 1;
        public const int MiddleDot = 2;
        public const int None = 3;
        public const int Underscore = 4;

        public TabLeader()
        {
        }

        internal TabLeader(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
