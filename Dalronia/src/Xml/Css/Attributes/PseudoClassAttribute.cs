/*
 * Parses one of inherit, link, visited, active, hover or focus into the node's attributes and
 * reports anything else. No default is assigned here and InheritByDefault stays false, so an unset
 * node yields whatever DefaultValue2 holds.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class PseudoClassAttribute: CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Link = 1;
        public const int Visited = 2;
        public const int Active = 3;
        public const int Hover = 4;
        public const int Focus = 5;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Inherit, "inherit", Link, "link", Visited, "visited", Active, "active", Hover, "hover", Focus, "focus" );

		internal PseudoClassAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
		}

		/// <summary>
		/// Розбір CSS рядка
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseKeyword( text, node, values ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
