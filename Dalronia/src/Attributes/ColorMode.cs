/*
 * Matches a value against the three keywords "bw", "clr" and "gray", turning a hit into 0, 1 or 2
 * as the BlackAndWhite, Color and Gray constants record. A value outside the table goes to
 * ReportUnknownValue with the node, line info and parse context.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class ColorMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int BlackAndWhite = 0;
        /// <summary>
        /// Each number here must stay equal to its constant, because callers compare results
        /// against the constants.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "bw", 1, "clr", 2, "gray" });
        public const int Color = 1;
        public const int Gray = 2;

        public ColorMode()
        {
        }

        internal ColorMode(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
