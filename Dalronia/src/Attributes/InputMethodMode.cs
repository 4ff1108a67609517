/*
 * Parses one of eleven input-mode keywords by looking the text up in a table, and reports anything
 * else as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class InputMethodMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        /// <summary>
        /// Disabled is 0, so these numbers on their own do not show whether a value was parsed.
        /// Only the result of TryParseKeyword does.
        /// </summary>
        public const int Disabled = 0;
        public const int FullAlpha = 1;
        public const int FullHangul = 2;
        public const int FullKatakana = 3;
        public const int HalfAlpha = 4;
        public const int HalfHangul = 5;
        public const int HalfKatakana = 6;
        public const int Hiragana = 7;
        public const int NoControl = 8;
        public const int Off = 9;
        public const int On = 10;
        /// <summary>
        /// Numbers 0 to 10 match the constants. "noControl" (8), "off" (9) and "on" (10) are three
        /// distinct entries, and "disabled" (0) is separate from "off".
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "disabled", 
			1, "fullAlpha", 
			2, "fullHangul", 
			3, "fullKatakana", 
			4, "halfAlpha", 
			5, "halfHangul", 
			6, "halfKatakana", 
			7, "hiragana", 
			8, "noControl", 
			9, "off", 
			10, "on"});
        public InputMethodMode()
        {
        }

        internal InputMethodMode(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Acceptance depends only on whether the text appears in the table.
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
