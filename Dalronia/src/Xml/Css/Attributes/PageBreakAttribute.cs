/*
 * Parses the break keywords inherit, auto, column, page, even-page and odd-page, with auto as the
 * default and no climbing to parents for an unset node. After a keyword is stored, OnAttach ORs 32
 * into the node's Depth.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class PageBreakAttribute: CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Auto = 1;
        public const int Column = 2;
        public const int Page = 3;
        public const int EvenPage = 4;
        public const int OddPage = 5;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(Inherit, "inherit", Auto, "auto", Column, "column", Page, "page", EvenPage, "even-page", OddPage, "odd-page" );

        internal PageBreakAttribute( Tag nameTag, Tag aliasTag )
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
                // Returning here keeps rejected text from setting the Depth flag.
                return;
            }

            OnAttach( node );
		}

        public override void OnAttach( IXmlNode node )
        {
            node.Depth |= 32;
        }
	}
}
