/*
 * Maps seventeen keywords, "accent1" through "tx2", onto integers that the constants repeat, so a
 * result can be compared by name. Parse tries the table and calls ReportUnknownValue only when
 * TryParseKeyword returns false.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class ThemeColorSlot : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Accent1 = 0x11;
        /// <summary>
        /// "accent1" is paired with 0x11, that is 17, while the other sixteen count 1 to 16 in list
        /// order, so no keyword yields 0. For example, "folHlink" gives 10 (FollowedHyperlink) and
        /// "tx2" gives 0x10, that is 16 (Text2).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 
            0x11, "accent1", 1, "accent2", 2, "accent3", 3, "accent4", 4, "accent5", 5, "accent6", 6, "bg1", 7, "bg2", 8, "dk1", 9, "dk2", 
            10, "folHlink", 11, "hlink", 12, "lt1", 13, "lt2", 14, "phClr", 15, "tx1", 0x10, "tx2"
         });
        public const int Accent2 = 1;
        public const int Accent3 = 2;
        public const int Accent4 = 3;
        public const int Accent5 = 4;
        public const int Accent6 = 5;
        public const int Background1 = 6;
        public const int Background2 = 7;
        public const int Dark1 = 8;
        public const int Dark2 = 9;
        public const int FollowedHyperlink = 10;
        public const int Hyperlink = 11;
        public const int Light1 = 12;
        public const int Light2 = 13;
        /// <summary>
        /// "phClr" maps to 14, the value of this constant.
        /// </summary>
        public const int PlaceholderColor = 14;
        public const int Text1 = 15;
        public const int Text2 = 0x10;

        public ThemeColorSlot()
        {
        }

        internal ThemeColorSlot(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
