/*
 * Maps the five keywords "eq", "ge", "gt", "le" and "lt" to the integers 0 to 4 held in the
 * constants below. Parse reports through ReportUnknownValue any value the table does not hold.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class ComparisonOperator5 : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Equal = 0;
        /// <summary>
        /// Keywords are listed alphabetically and numbered in that order, so "le" gives 3
        /// (LessOrEqual) and "lt" gives 4 (LessThan).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "eq", 1, "ge", 2, "gt", 3, "le", 4, "lt" });
        public const int GreaterOrEqual = 1;
        public const int GreaterThan = 2;
        public const int LessOrEqual = 3;
        public const int LessThan = 4;

        public ComparisonOperator5()
        {
        }

        internal ComparisonOperator5(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
