using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    /// <summary>
    /// Colour property that is inherited, with no default set, so an unset colour at the root
    /// resolves to null.
    /// </summary>
    internal class ColorAttribute: CssValueAttribute
	{
        public ColorAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
			InheritByDefault= true;
		}

		/// <summary>
		/// A colour property built beside the color property it follows (stop-color); the colour
		/// value is parsed the same way.
		/// </summary>
		public ColorAttribute( Tag nameTag, Tag aliasTag, Attributes2.CssValueParser colorProperty ): this( nameTag, aliasTag )
		{
		}

		/// <summary>
		/// Розбір CSS рядка
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseColor( text, node, ColorTable.Colors ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
    }
}
