/*
 * Parses one of eight comparison keywords by table lookup and reports text outside the table as an
 * unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class ComparisonOperator2 : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// These numbers are specific to this class. ConditionOperator gives "between" 1 and
        /// "equal" 4, so its constants cannot be used in place of these.
        /// </summary>
        public const int Between = 0;
        public const int Equal = 1;
        public const int GreaterThan = 2;
        public const int GreaterThanOrEqual = 3;
        public const int LessThan = 4;
        public const int LessThanOrEqual = 5;
        public const int NotBetween = 6;
        public const int NotEqual = 7;
        /// <summary>
        /// Paired numbers run 0 to 7 in the same order as the constants. For example,
        /// "greaterThanOrEqual" is 3 and "notEqual" is 7.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "between", 
			1, "equal", 
			2, "greaterThan", 
			3, "greaterThanOrEqual", 
			4, "lessThan", 
			5, "lessThanOrEqual", 
			6, "notBetween", 
			7, "notEqual"});
        public ComparisonOperator2()
        {
        }

        internal ComparisonOperator2(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Only the table lookup decides whether the value is accepted.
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
