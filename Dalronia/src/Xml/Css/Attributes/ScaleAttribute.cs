/*
 * Tries an integer and then inherit, and reports text that is neither. An unset node defaults to
 * the number 1 without consulting its parents.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class ScaleAttribute: CssValueAttribute
	{
        public ScaleAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
        {
            DefaultValue2 = new Xml.Attributes.NumberAttribute( 1 );
        }

		/// <summary>
		/// 문자열 파싱
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
			if( !TryParseInteger( text, node ) && !TryParseInherit( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
