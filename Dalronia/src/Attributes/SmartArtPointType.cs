/*
 * Maps six keywords, "asst" through "sibTrans", to 0 through 5, the values of the constants. Parse
 * hands any value the table lacks to ReportUnknownValue.
 */
namespace Dalronia.Attributes
{
    using Dalronia.Collections;
    using Dalronia.Xml;
    using System.Runtime.CompilerServices;

    internal class SmartArtPointType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Assistant = 0;
        /// <summary>
        /// Keyword texts are shorter than the constants; for example, "parTrans" gives 3 as
        /// ParentTransition and "sibTrans" gives 5 as SiblingTransition. Numbers follow the
        /// alphabetical list.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] { 0, "asst", 1, "doc", 2, "node", 3, "parTrans", 4, "pres", 5, "sibTrans" });
        public const int Document = 1;
        public const int Node = 2;
        public const int ParentTransition = 3;
        public const int Presentation = 4;
        public const int SiblingTransition = 5;

        public SmartArtPointType()
        {
        }

        internal SmartArtPointType(Tag firstTag, Tag secondTag) : base(firstTag, secondTag)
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
