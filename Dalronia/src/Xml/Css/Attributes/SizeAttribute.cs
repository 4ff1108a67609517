/*
 * Accepts a number and reports other text. An unset node takes its ancestors' value, with 6 of
 * kind Percent as the final default.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class SizeAttribute : CssValueAttribute
    {
        public SizeAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = new Xml.Attributes.NumberAttribute( 6, AttributeKind.Percent );
			InheritByDefault= true;
		}

		/// <summary>
		/// Розбір CSS рядка
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseNumber( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
    }
}
