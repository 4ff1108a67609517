/*
 * Parses a theme color keyword by table lookup. Most colors accept two spellings, and any text
 * outside the table is reported as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class ThemeColorScheme : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Accent1 = 0;
        public const int Accent2 = 1;
        public const int Accent3 = 2;
        public const int Accent4 = 3;
        public const int Accent5 = 4;
        public const int Accent6 = 5;
        /// <summary>
        /// Because of the aliases, parsing "dk1" and parsing "dark1" lead to the same number, 6.
        /// </summary>
        public const int Dark1 = 6;
        public const int Dark2 = 7;
        public const int FollowedHyperlink = 8;
        public const int Hyperlink = 9;
        public const int Light1 = 10;
        public const int Light2 = 11;
        /// <summary>
        /// There are eighteen entries for twelve numbers. The six accents have one spelling each,
        /// while each of the other six numbers has a long and a short form. For example, "dark1"
        /// and "dk1" both pair with 6, and "followedHyperlink" and "folHlink" both pair with 8.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "accent1", 
			1, "accent2", 
			2, "accent3", 
			3, "accent4", 
			4, "accent5", 
			5, "accent6", 
			6, "dark1", 
			6, "dk1", 
			7, "dark2", 
			7, "dk2", 
			8, "followedHyperlink", 
			8, "folHlink", 
			9, "hyperlink", 
			9, "hlink", 
			10, "light1", 
			10, "lt1", 
			11, "light2", 
			11, "lt2"});
        public ThemeColorScheme()
        {
        }

        internal ThemeColorScheme(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Either spelling of an aliased color passes the lookup. Only text that matches neither
        /// form is reported.
        /// </summary>
        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
