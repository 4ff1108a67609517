/*
 * Accepts inherit or, failing that, anything TryParseString takes, and reports the rest. This
 * class sets no default or inheritance.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class MeasureAttribute: CssValueAttribute
	{
        public MeasureAttribute( Tag nameTag, Tag aliasTag): base( nameTag, aliasTag )
		{
		}

		/// <summary>
		/// Розбір CSS рядка
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseInherit( text, node ) && !TryParseString( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
    }
}
