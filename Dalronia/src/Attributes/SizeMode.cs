/*
 * Accepts "exact" or "rel", yielding 0 or 1 as the Exact and Relative constants record. Anything
 * else goes to ReportUnknownValue with the node, line info and parse context.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class SizeMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Exact = 0;
        /// <summary>
        /// The keyword text is "rel", shorter than the constant name Relative; both stand for 1.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "exact", 1, "rel" });
        public const int Relative = 1;

        public SizeMode()
        {
        }

        internal SizeMode(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
