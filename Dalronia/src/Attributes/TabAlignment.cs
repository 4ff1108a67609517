/*
 * Accepts "center", "left" or "right", yielding 3, 1 or 2 as the constants record. Anything else
 * is reported through ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class TabAlignment : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Center = 3;
        /// <summary>
        /// "center" comes first but maps to 3, so no keyword yields 0; "left" gives 1 and "right"
        /// gives 2.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 3, "center", 1, "left", 2, "right" });
        public const int Left = 1;
        public const int Right = 2;

        public TabAlignment()
        {
        }

        internal TabAlignment(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
        {
        }

        /// <summary>
        /// Parse stores nothing; a match is left to TryParseKeyword.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, this.keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
