/*
 * Parses one of five keywords, mostly single letters, by table lookup. Any other text is passed to
 * ReportUnknownValue.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class CellDataType2 : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Boolean = 0;
        public const int Error = 1;
        public const int Number = 2;
        public const int Nil = 3;
        public const int Text = 4;
        /// <summary>
        /// The short keywords map to longer constant names: "b" is Boolean (0), "n" is Number (2)
        /// and "str" is Text (4). "n" and "nil" are separate entries, 2 and 3.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "b", 
			1, "e", 
			2, "n", 
			3, "nil", 
			4, "str"});
        public CellDataType2()
        {
        }

        internal CellDataType2(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// A miss in the table is the only path to the unknown-value report.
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
