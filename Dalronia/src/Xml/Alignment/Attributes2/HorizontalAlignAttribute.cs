using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml.Css.Attributes2;



namespace Dalronia.Xml.Alignment.Attributes2
{
    internal class HorizontalAlignAttribute : CssValueParser
    {
        /// <summary>
        /// Center shares the value 2 with VerticalAlignAttribute.Middle, so changing one alters how
        /// both are matched.
        /// </summary>
        public const int Center = 2;
        public const int Justify = 4;
        public const int Left = 5;
        public const int Right = 6;

        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = AttributeDefinition.CreateValueTable(
            Center, "center",
            Justify, "justify",
            Left, "left",
            Right, "right");

        internal HorizontalAlignAttribute(Tag primaryTag, Tag secondaryTag)
            : base(primaryTag, secondaryTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Two attempts are made: first on the raw buffer, then on a new buffer built from
            // buffer.ToLowerCase(). Only when both fail is the original buffer reported as unknown.
            if (!TryParseKeyword(buffer, node, valueTable) &&
                !TryParseKeyword(NumberReader.Create(buffer.ToLowerCase()), node, valueTable))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }
    }
}
