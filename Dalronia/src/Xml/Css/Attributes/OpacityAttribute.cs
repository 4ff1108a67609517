/*
 * Stores the value through TryParseString and falls back to the number 1 when no value is found on
 * the node.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class OpacityAttribute: CssValueAttribute
    {
        public OpacityAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
        {
            // The qualified name picks the value type, not the Css attribute class of the same
            // name.
            DefaultValue2 = new Xml.Attributes.NumberAttribute( 1 );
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
