/*
 * Maps eleven keywords, "dash" through "sysDot", to the integers held in the constants below.
 * Parse forwards to ReportUnknownValue any value the table does not contain.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class LineDashStyle : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Dash = 11;
        /// <summary>
        /// "dash" is paired with 11 while the rest run 1 to 10 in list order, so no keyword yields
        /// 0. For example, "lgDashDot" gives 4 (LongDashDot) and "dash" gives 11 (Dash).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 11, "dash", 1, "dashDot", 2, "dot", 3, "lgDash", 4, "lgDashDot", 5, "lgDashDotDot", 6, "solid", 7, "sysDash", 8, "sysDashDot", 9, "sysDashDotDot", 10, "sysDot" });
        public const int DashDot = 1;
        public const int Dot = 2;
        public const int LongDash = 3;
        public const int LongDashDot = 4;
        public const int LongDashDotDot = 5;
        public const int Solid = 6;
        public const int SystemDash = 7;
        public const int SystemDashDot = 8;
        public const int SystemDashDotDot = 9;
        public const int SystemDot = 10;

        public LineDashStyle()
        {
        }

        internal LineDashStyle(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
        {
        }

        /// <summary>
        /// Parse stores nothing itself; a match is left wholly to TryParseKeyword.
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
