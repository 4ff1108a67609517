/*
 * Parses one of four relationship keywords through a keyword table, and reports any other text as
 * an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class RelationshipKind : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int ParOf = 0;
        public const int PresOf = 1;
        public const int PresParOf = 2;
        public const int UnknownRelationship = 3;
        /// <summary>
        /// "unknownRelationship" is a listed entry paired with 3. That text parses successfully and
        /// does not reach ReportUnknownValue.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "parOf", 
			1, "presOf", 
			2, "presParOf", 
			3, "unknownRelationship"});
        public RelationshipKind()
        {
        }

        internal RelationshipKind(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Only text outside the four entries fails here.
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
