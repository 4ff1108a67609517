/*
 * Parses one of six time-unit keywords, "day" to "year", by table lookup. Any other text is
 * reported as unknown.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class TimeUnit : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Day = 0;
        public const int Hour = 1;
        public const int Minute = 2;
        public const int Month = 3;
        public const int Second = 4;
        public const int Year = 5;
        /// <summary>
        /// Numbers follow the constants, not the length of each unit: "minute" is 2 while "month"
        /// is 3 and "second" is 4.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "day", 
			1, "hour", 
			2, "minute", 
			3, "month", 
			4, "second", 
			5, "year"});
        public TimeUnit()
        {
        }

        internal TimeUnit(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Plural forms such as "days" are not entries and fail the lookup.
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
