/*
 * Parses a 3D shape keyword into one of six codes, 0 to 5, declared below. Parse matches the text
 * against the keyword table and reports the value as unknown when the match fails.
 */
using System.Xml;

using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
    class Shape3DType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public
        const int Box = 0;
        public
        const int Cone = 1;
        /// <summary>
        /// The ToMax variants come directly after their base shapes: ConeToMax is 2 after Cone at
        /// 1, and PyramidToMax is 5 after Pyramid at 4.
        /// </summary>
        public
        const int ConeToMax = 2;
        public
        const int Cylinder = 3;
        public
        const int Pyramid = 4;
        public
        const int PyramidToMax = 5;

        /// <summary>
        /// Six pairs in keyword order; "cylinder" yields 3, the value of Cylinder.
        /// </summary>
        readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "box", 1, "cone", 2, "coneToMax", 3, "cylinder", 4, "pyramid", 5, "pyramidToMax" });

        public Shape3DType() { }

        internal Shape3DType(Tag tag, Tag ownerTag)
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
