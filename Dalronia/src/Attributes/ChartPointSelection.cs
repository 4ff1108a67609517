/*
 * Accepts one of six keywords, from "allPts" to "series", by looking the text up in a table. Any
 * other text is reported as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class ChartPointSelection : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int AllPts = 0;
        public const int Category = 1;
        public const int GridLegend = 2;
        public const int PtInCategory = 3;
        public const int PtInSeries = 4;
        public const int Series = 5;
        /// <summary>
        /// Each number is the matching constant's value. For example, "ptInSeries" pairs with 4,
        /// which is PtInSeries.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "allPts", 
			1, "category", 
			2, "gridLegend", 
			3, "ptInCategory", 
			4, "ptInSeries", 
			5, "series"});
        public ChartPointSelection()
        {
        }

        internal ChartPointSelection(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Parse stores nothing itself. It delegates the match to TryParseKeyword and, on failure,
        /// hands the line info to ReportUnknownValue.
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
