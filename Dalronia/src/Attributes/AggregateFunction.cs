/*
 * Parses an attribute value by looking its text up in a table of eleven keywords, "average"
 * through "varp", each paired with a number that is also held in a constant here. Parse tries the
 * lookup first and reports an unknown value only when no keyword fits.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class AggregateFunction : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Average = 0;
        public const int Count = 1;
        public const int CountNums = 2;
        public const int Max = 3;
        public const int Min = 4;
        public const int Product = 5;
        public const int StdDev = 6;
        public const int StdDevp = 7;
        public const int Sum = 8;
        public const int Var = 9;
        public const int Varp = 10;
        /// <summary>
        /// Built from alternating number and keyword pairs, where each number equals the constant
        /// of the same name above. For example, "stdDevp" is paired with 7, the value of StdDevp.
        /// Editing a constant without its pair here would make the two disagree.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "average", 
			1, "count", 
			2, "countNums", 
			3, "max", 
			4, "min", 
			5, "product", 
			6, "stdDev", 
			7, "stdDevp", 
			8, "sum", 
			9, "var", 
			10, "varp"});
        public AggregateFunction()
        {
        }

        internal AggregateFunction(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, values))
            {
                // Reached only when the lookup fails, so a listed keyword never produces a report.
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
