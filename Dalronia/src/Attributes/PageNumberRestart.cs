/*
 * Accepts "continuous", "eachPage" or "eachSect", yielding 3, 1 or 2 as the constants record. Any
 * other value is passed to ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class PageNumberRestart : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Continuous = 3;
        /// <summary>
        /// "continuous" is listed first but maps to 3, so no keyword yields 0; "eachSect" gives 2
        /// (EachSection).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 3, "continuous", 1, "eachPage", 2, "eachSect" });
        public const int EachPage = 1;
        public const int EachSection = 2;

        public PageNumberRestart()
        {
        }

        /// <summary>
        /// The two tags only travel to the base constructor; the keyword table is built the same by
        /// either constructor.
        /// </summary>
        internal PageNumberRestart(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
