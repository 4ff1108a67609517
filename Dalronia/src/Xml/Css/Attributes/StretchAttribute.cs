/*
 * Accepts only an integer, through TryParseInteger, and reports any other text. This class sets no
 * default or inheritance.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class StretchAttribute: CssValueAttribute
	{
        public StretchAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
		}

		/// <summary>
		/// 문자열 파싱
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseInteger( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
