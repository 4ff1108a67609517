using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class FontSizeAttribute: CssValueAttribute
	{
        public FontSizeAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
        {
            // The default is 12 in percent units.
            DefaultValue2 = new Xml.Attributes.NumberAttribute( 12, AttributeKind.Percent );
        }

		/// <summary>
		/// 문자열 파싱
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseLength( text, node ) && !TryParseInherit( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
