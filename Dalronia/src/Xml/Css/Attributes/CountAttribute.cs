/*
 * Parses inherit or an integer for a property that takes its value from ancestors when a node has
 * none. The final default is the integer 2, and text that is neither form is reported.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class CountAttribute: CssValueAttribute
	{
        public CountAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = new IntegerAttribute( 2 );
			InheritByDefault= true;
		}

		/// <summary>
		/// Розбір CSS рядка
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseInherit( text, node ) && !TryParseInteger( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
