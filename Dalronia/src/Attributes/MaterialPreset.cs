/*
 * Maps fifteen keywords, "clear" to "warmMatte", onto the integers 0 to 14 stored in the
 * constants, numbering them in the alphabetical order of the list. Parse tries the table and hands
 * the node, line info and parse context to ReportUnknownValue only when TryParseKeyword returns
 * false.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class MaterialPreset : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Clear = 0;
        /// <summary>
        /// The keyword spelled "softmetal" maps to 12 and "dkEdge" maps to 1, matching SoftMetal
        /// and DarkEdge. Changing a number here without changing its constant would make results
        /// and constants disagree.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 
            0, "clear", 1, "dkEdge", 2, "flat", 3, "legacyMatte", 4, "legacyMetal", 5, "legacyPlastic", 6, "legacyWireframe", 7, "matte", 8, "metal", 9, "plastic", 
            10, "powder", 11, "softEdge", 12, "softmetal", 13, "translucentPowder", 14, "warmMatte"
         });
        public const int DarkEdge = 1;
        public const int Flat = 2;
        public const int LegacyMatte = 3;
        public const int LegacyMetal = 4;
        public const int LegacyPlastic = 5;
        public const int LegacyWireframe = 6;
        public const int Matte = 7;
        public const int Metal = 8;
        public const int Plastic = 9;
        public const int Powder = 10;
        public const int SoftEdge = 11;
        public const int SoftMetal = 12;
        public const int TranslucentPowder = 13;
        public const int WarmMatte = 14;

        public MaterialPreset()
        {
        }

        internal MaterialPreset(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
