/*
 * Parses one of two keywords, "rsaAES" or "rsaFull", by table lookup, and reports any other text
 * as an unknown value.
 */
using Dalronia.Collections;
using Dalronia.Xml;
using System.Xml;

using Dalronia.Publishing;
namespace Dalronia.Attributes
{
    internal class CryptoProviderType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
        public const int RsaAES = 0;
        public const int RsaFull = 1;
        /// <summary>
        /// "rsaAES" pairs with 0 (RsaAES) and "rsaFull" with 1 (RsaFull).
        /// </summary>
        private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[] {0, "rsaAES", 
			1, "rsaFull"});
        public CryptoProviderType()
        {
        }

        internal CryptoProviderType(Tag elementTag, Tag attributeTag)
            : base(elementTag, attributeTag)
        {
        }

        public override void Parse(NumberReader context, IXmlNode node,
            IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
        {
            // The value is accepted only when the lookup finds one of these two entries.
            if (!TryParseKeyword(context, node, values))
            {
                ReportUnknownValue(context, node, lineInfo, xmlContext);
            }
        }
    }
}
