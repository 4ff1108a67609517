/*
 * Maps "filled", "marker" and "standard" to 0, 1 and 2, the values of the constants. Parse passes
 * any value outside those three to ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class RadarStyle : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Filled = 0;
        /// <summary>
        /// Numbers follow alphabetical order, so "filled" is 0 (Filled) and "standard" is 2
        /// (Standard).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "filled", 1, "marker", 2, "standard" });
        public const int Marker = 1;
        public const int Standard = 2;

        public RadarStyle()
        {
        }

        /// <summary>
        /// The tag pair only reaches the base constructor; the table is built the same either way.
        /// </summary>
        internal RadarStyle(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
