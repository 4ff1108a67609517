/*
 * Parses a value that must be one of six keywords and maps it to the codes 0 to 5 declared below.
 * Parse matches against the keyword table and reports the value as unknown when nothing matches.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class MathVariant : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int DoubleStruck = 0;
        public
        const int Fraktur = 1;
        public
        const int Monospace = 2;
        public
        const int Roman = 3;
        public
        const int SansSerif = 4;
        public
        const int Script = 5;

        /// <summary>
        /// Two keywords contain hyphens, "double-struck" and "sans-serif", while their constants
        /// are DoubleStruck and SansSerif; the table strings, not the constant names, are what
        /// input is matched against.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "double-struck", 1, "fraktur", 2, "monospace", 3, "roman", 4, "sans-serif", 5, "script" });

        public MathVariant() { }

        internal MathVariant(Tag tag, Tag ownerTag)
            : base(tag, ownerTag)
        { }

        public
        override
        void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            if (!TryParseKeyword(context, node, keywords))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
