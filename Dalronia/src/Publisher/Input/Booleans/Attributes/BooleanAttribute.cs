/*
 * Parses an attribute value as one of four keywords and maps true and t to TrueFlag, and false and
 * f to False. Any other text goes to ReportUnknownValue, and the node keeps no parsed value from
 * it.
 */
namespace Dalronia.Publisher.Input.Booleans.Attributes
{
    internal class BooleanAttribute : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int TrueFlag = 1;
        public const int False = 2;
        /// <summary>
        /// Keyword table pairing each flag with the string after it, so t and f are short forms of
        /// true and false.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values =
            Dalronia.Xml.AttributeDefinition.CreateValueTable(TrueFlag, "true", False, "false", TrueFlag, "t", False, "f");
        internal BooleanAttribute(Tag tag, Tag parentTag) : base(tag, parentTag)
        {
        }

        public override void Parse(Dalronia.NumberReader reader, Dalronia.Xml.IXmlNode node, System.Xml.IXmlLineInfo lineInfo,
            Dalronia.Xml.ParseContext context)
        {
            if (!this.TryParseKeyword(reader, node, values))
            {
                this.ReportUnknownValue(reader, node, lineInfo, context);
            }
        }
    }
}
