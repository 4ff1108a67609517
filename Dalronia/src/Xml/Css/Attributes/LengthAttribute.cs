/*
 * Accepts only a length, as parsed by TryParseLength, and reports any other text. This class
 * configures no default or inheritance.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class LengthAttribute: CssValueAttribute
	{
        public LengthAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
		}

		/// <summary>
		/// 문자열 파싱
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseLength( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
