/*
 * Accepts one of three compression keywords through a keyword table and reports any other text as
 * an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class CompressionMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int CompressPunctuation = 0;
        public const int CompressPunctuationAndJapaneseKana = 1;
        public const int DoNotCompress = 2;
        /// <summary>
        /// "compressPunctuation" and "compressPunctuationAndJapaneseKana" are separate entries, 0
        /// and 1. Both strings start the same way, but only full text that matches an entry is
        /// paired with its number here.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "compressPunctuation", 
			1, "compressPunctuationAndJapaneseKana", 
			2, "doNotCompress"});
        public CompressionMode()
        {
        }

        internal CompressionMode(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Parse relies entirely on the table lookup and the fallback report.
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
