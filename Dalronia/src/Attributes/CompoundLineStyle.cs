/*
 * Parses one of five line keywords ("dbl", "sng", "thickThin", "thinThick", "tri") by table
 * lookup. Any other text is reported as unknown.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class CompoundLineStyle : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Dbl = 0;
        public const int Sng = 1;
        public const int ThickThin = 2;
        public const int ThinThick = 3;
        public const int Tri = 4;
        /// <summary>
        /// Abbreviated keywords map to constants: "dbl" is Dbl (0), "sng" is Sng (1) and "tri" is
        /// Tri (4).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "dbl", 
			1, "sng", 
			2, "thickThin", 
			3, "thinThick", 
			4, "tri"});
        public CompoundLineStyle()
        {
        }

        internal CompoundLineStyle(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// The value is accepted only when TryParseKeyword returns true.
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
