/*
 * Maps twenty keywords, "shdw1" to "shdw9", onto 0 through 19, and the constants repeat each
 * number so a result can be compared by name. Parse calls ReportUnknownValue only when
 * TryParseKeyword finds no match.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class ShadowPreset : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Shadow1 = 0;
        /// <summary>
        /// Numbering follows text order, not the digit in the keyword. "shdw10" to "shdw19" sort
        /// right after "shdw1", so "shdw2" is 11 and "shdw9" is 0x13, that is 19.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 
            0, "shdw1", 1, "shdw10", 2, "shdw11", 3, "shdw12", 4, "shdw13", 5, "shdw14", 6, "shdw15", 7, "shdw16", 8, "shdw17", 9, "shdw18", 
            10, "shdw19", 11, "shdw2", 12, "shdw20", 13, "shdw3", 14, "shdw4", 15, "shdw5", 0x10, "shdw6", 0x11, "shdw7", 0x12, "shdw8", 0x13, "shdw9"
         });
        public const int Shadow10 = 1;
        public const int Shadow11 = 2;
        public const int Shadow12 = 3;
        public const int Shadow13 = 4;
        public const int Shadow14 = 5;
        public const int Shadow15 = 6;
        public const int Shadow16 = 7;
        public const int Shadow17 = 8;
        public const int Shadow18 = 9;
        public const int Shadow19 = 10;
        /// <summary>
        /// Shadow2 is 11, not 1, because of that text ordering; Shadow20, at 12, sits between it
        /// and Shadow3 at 13.
        /// </summary>
        public const int Shadow2 = 11;
        public const int Shadow20 = 12;
        public const int Shadow3 = 13;
        public const int Shadow4 = 14;
        public const int Shadow5 = 15;
        public const int Shadow6 = 0x10;
        public const int Shadow7 = 0x11;
        public const int Shadow8 = 0x12;
        public const int Shadow9 = 0x13;

        public ShadowPreset()
        {
        }

        internal ShadowPreset(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
