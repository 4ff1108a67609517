/*
 * Matches a value against six keywords, "line" through "smoothMarker", using a table that pairs
 * each keyword with an integer. The public constants repeat those integers so callers can compare
 * a result by name. Parse tries the table and hands its arguments on to ReportUnknownValue only on
 * a miss.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class ChartLineStyle : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Line = 0;
        /// <summary>
        /// The array alternates a number and a keyword, so "smooth" yields 4, which equals Smooth.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "line", 1, "lineMarker", 2, "marker", 3, "none", 4, "smooth", 5, "smoothMarker" });
        public const int LineMarker = 1;
        public const int Marker = 2;
        public const int None = 3;
        public const int Smooth = 4;
        public const int SmoothMarker = 5;

        public ChartLineStyle()
        {
        }

        internal ChartLineStyle(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
