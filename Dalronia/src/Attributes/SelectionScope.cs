/*
 * Maps "data", "field" and "selection" to 0, 1 and 2 as the constants record. Parse tries the
 * table and reports any miss through ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class SelectionScope : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Data = 0;
        public const int Field = 1;
        public const int Selection = 2;
        /// <summary>
        /// Declaration order has no effect here: the constants are compile-time values and the
        /// table is filled per instance, so "selection" still yields 2 (Selection).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "data", 1, "field", 2, "selection" });

        public SelectionScope()
        {
        }

        internal SelectionScope(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
