/*
 * Stores the value through TryParseString rather than a numeric parse and reports the text only if
 * that fails. No default is set.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class NumberAttribute: CssValueAttribute
	{
        public NumberAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
		}

		/// <summary>
		/// Розбір CSS рядка
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseString( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
    }
}
