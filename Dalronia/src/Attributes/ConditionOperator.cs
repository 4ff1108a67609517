/*
 * Parses one of twelve condition keywords, from "beginsWith" to "notEqual", by looking the text up
 * in a table. Anything else is reported as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class ConditionOperator : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Values differ from ComparisonOperator2 for shared words: Between is 1 here but 0 there,
        /// and Equal is 4 here but 1 there. Constants from the two classes are not interchangeable.
        /// </summary>
        public const int BeginsWith = 0;
        public const int Between = 1;
        public const int ContainsText = 2;
        public const int EndsWith = 3;
        public const int Equal = 4;
        public const int GreaterThan = 5;
        public const int GreaterThanOrEqual = 6;
        public const int LessThan = 7;
        public const int LessThanOrEqual = 8;
        public const int NotBetween = 9;
        public const int NotContains = 10;
        public const int NotEqual = 11;
        /// <summary>
        /// Twelve pairs numbered 0 to 11 in the same order as the constants. For example,
        /// "containsText" is 2 and "notContains" is 10.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "beginsWith", 
			1, "between", 
			2, "containsText", 
			3, "endsWith", 
			4, "equal", 
			5, "greaterThan", 
			6, "greaterThanOrEqual", 
			7, "lessThan", 
			8, "lessThanOrEqual", 
			9, "notBetween", 
			10, "notContains", 
			11, "notEqual"});
        public ConditionOperator()
        {
        }

        internal ConditionOperator(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Success depends only on whether the text is one of the twelve keywords.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
