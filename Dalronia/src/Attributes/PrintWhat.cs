/*
 * Maps nine keywords, "handouts1" to "slides", onto 0 through 8 as the constants record. Parse
 * sends any other value to ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class PrintWhat : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Handouts1 = 0;
        /// <summary>
        /// The handout keywords carry 1, 2, 3, 4, 6 and 9 in their text but take the list positions
        /// 0 to 5. So "handouts6" yields 4 (Handouts6), not 6, and "handouts9" yields 5.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "handouts1", 1, "handouts2", 2, "handouts3", 3, "handouts4", 4, "handouts6", 5, "handouts9", 6, "notes", 7, "outline", 8, "slides" });
        public const int Handouts2 = 1;
        public const int Handouts3 = 2;
        public const int Handouts4 = 3;
        public const int Handouts6 = 4;
        public const int Handouts9 = 5;
        public const int Notes = 6;
        public const int Outline = 7;
        public const int Slides = 8;

        public PrintWhat()
        {
        }

        internal PrintWhat(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
