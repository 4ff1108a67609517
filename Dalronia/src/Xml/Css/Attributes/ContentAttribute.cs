/*
 * Accepts the inherit keyword or a single token, in that order, and reports anything else. No
 * default is set here, so GetDefault returns whatever DefaultValue2 holds.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class ContentAttribute: CssValueAttribute
	{
        public ContentAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
		}

		/// <summary>
		/// Розбір CSS рядка
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseInherit( text, node ) && !TryParseSingleToken( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
