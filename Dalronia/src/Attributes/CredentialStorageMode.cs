/*
 * Accepts one of four keywords, "integrated", "none", "prompt" or "stored", through a keyword
 * table. Any other text is reported as unknown.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class CredentialStorageMode : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int Integrated = 0;
        public const int None = 1;
        public const int Prompt = 2;
        public const int Stored = 3;
        /// <summary>
        /// "none" is a real entry paired with 1, the value of None, so that text is accepted rather
        /// than reported.
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "integrated", 
			1, "none", 
			2, "prompt", 
			3, "stored"});
        public CredentialStorageMode()
        {
        }

        internal CredentialStorageMode(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        /// <summary>
        /// Parse keeps no state of its own. It only looks up the keyword and, on a miss, reports
        /// it.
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
