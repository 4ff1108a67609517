/*
 * Parses inherit, auto, absolute or fixed, defaulting to auto without looking at parents. On
 * success OnAttach ORs 64 into the node's Depth; rejected text is reported and leaves Depth alone.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class PositionAttribute: CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Auto = 1;
        public const int Absolute = 2;
        public const int Fixed = 3;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Inherit, "inherit", Auto, "auto", Absolute, "absolute", Fixed, "fixed" );

        internal PositionAttribute( Tag nameTag, Tag aliasTag )
            : base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "auto" ];
		}

		/// <summary>
		/// 문자열 파싱
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseKeyword( text, node, values ) )
            {
				ReportUnknownValue( text, node, lineInfo, context );
            }
            else
            {
                OnAttach( node );
            }
		}

        public override void OnAttach( IXmlNode node )
        {
            // OR leaves other bits intact, such as 2, 4 or 32 set by other attributes.
            node.Depth |= 64;
        }
	}
}
