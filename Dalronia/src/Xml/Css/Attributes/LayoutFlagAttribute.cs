/*
 * Parses a number or inherit and, on success, marks the node by OR-ing 2 into its Depth field. Any
 * other text is reported and leaves Depth unchanged.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class LayoutFlagAttribute: CssValueAttribute
	{
        public LayoutFlagAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
		}

		/// <summary>
		/// 문자열 파싱
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( TryParseNumber( text, node ) || TryParseInherit( text, node ) )
            {
                OnAttach( node );
            }
            else
            {
                ReportUnknownValue( text, node, lineInfo, context );
            }
		}

        public override void OnAttach( IXmlNode node )
        {
            // OR keeps bits set by other attributes, such as 4 or 64, and makes a repeated call
            // harmless.
            node.Depth |= 2;
        }
	}
}
