/*
 * Accepts a number and reports anything else. The default is 0 of kind Percent, used without
 * consulting parents.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class OffsetAttribute: CssValueAttribute
	{
        public OffsetAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
        {
            // The qualified name picks the Dalronia.Xml.Attributes value type, not this
            // namespace's NumberAttribute class.
            DefaultValue2 = new Xml.Attributes.NumberAttribute( 0d, AttributeKind.Percent );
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
