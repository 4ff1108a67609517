/*
 * Parses inherit, auto or character-by-character; a node without a value takes its ancestors'
 * value, and the default is auto. A successful parse also ORs 4 into the node's Depth through
 * OnAttach.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class OverflowWrapAttribute: CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Auto = 1;
        public const int CharacterByCharacter = 2;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Inherit, "inherit", Auto, "auto", CharacterByCharacter, "character-by-character" );

		internal OverflowWrapAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "auto" ];
			InheritByDefault= true;
		}

		/// <summary>
		/// Розбір CSS рядка
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseKeyword( text, node, values ) )
            {
				ReportUnknownValue( text, node, lineInfo, context );
            }
            else
            {
                // This is reached only after a keyword parses, so unknown text never sets the
                // flag.
                OnAttach( node );
            }
		}

        public override void OnAttach( IXmlNode node )
        {
            // OR leaves any other bits already in Depth as they are.
            node.Depth |= 4;
        }
	}
}
