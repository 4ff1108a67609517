/*
 * Parses a length or inherit for the font size, trying the length first. It also implements
 * IAttributeReader so that a shorthand parser can read the size from a longer string.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class FontSizeAttribute: CssValueAttribute, IAttributeReader
	{
        public FontSizeAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
        {
            // The qualified name selects the value type from Dalronia.Xml.Attributes, not the
            // NumberAttribute class of this namespace.
            DefaultValue2 = new Xml.Attributes.NumberAttribute( 12, AttributeKind.Percent );
        }

		/// <summary>
		/// 문자열 파싱
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseLength( text, node ) && !TryParseInherit( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}

		/// <summary>
		/// Reads the size as one part of the font shorthand.
		/// </summary>
		public IAttributeValue Read( NumberReader text, ref int position, ref int state, IXmlNode node )
		{
			// position is handed to ReadNumber by reference, and state is left untouched.
			return ReadNumber( text, ref position, node );
		}
	}
}
