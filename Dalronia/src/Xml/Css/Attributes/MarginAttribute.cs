/*
 * Parses a length or inherit, trying the length first. The default is zero of
 * AttributeKind.Percent, and a node with no stored value goes to it without consulting its
 * parents.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class MarginAttribute: CssValueAttribute
	{
        public MarginAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
        {
            DefaultValue2 = new Xml.Attributes.NumberAttribute( 0d, AttributeKind.Percent );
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
