/*
 * Maps the keywords "blank", "dash", "displayed" and "NA" to 0 through 3, the values of the
 * constants. Any other value is reported through ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class MissingValueDisplay : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Blank = 0;
        public const int Dash = 1;
        /// <summary>
        /// "NA" is written in upper case, unlike the others, and gives 3, the NotApplicable
        /// constant.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "blank", 1, "dash", 2, "displayed", 3, "NA" });
        public const int Displayed = 2;
        public const int NotApplicable = 3;

        public MissingValueDisplay()
        {
        }

        internal MissingValueDisplay(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
        {
        }

        /// <summary>
        /// Nothing is stored by Parse; a match is left to TryParseKeyword.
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
