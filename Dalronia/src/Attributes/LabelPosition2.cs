/*
 * Parses one of nine position keywords, several of them single letters, by table lookup. Text that
 * is not listed is reported as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class LabelPosition2 : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Bottom = 0;
        public const int BestFit = 1;
        public const int Center = 2;
        public const int InBase = 3;
        public const int InEnd = 4;
        public const int Left = 5;
        public const int OutEnd = 6;
        public const int Right = 7;
        public const int Top = 8;
        /// <summary>
        /// Short keywords map to constants: "b" is Bottom (0), "ctr" is Center (2), "l" is Left
        /// (5), "r" is Right (7) and "t" is Top (8). "b" and "bestFit" are separate entries, 0 and
        /// 1.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "b", 
			1, "bestFit", 
			2, "ctr", 
			3, "inBase", 
			4, "inEnd", 
			5, "l", 
			6, "outEnd", 
			7, "r", 
			8, "t"});
        public LabelPosition2()
        {
        }

        internal LabelPosition2(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Spelled-out forms such as "bottom" are not in the table and fail the lookup.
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
