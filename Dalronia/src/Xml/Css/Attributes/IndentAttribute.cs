/*
 * Accepts only what TryParseUnitless takes and reports any other text. This class configures no
 * default value or inheritance.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class IndentAttribute: CssValueAttribute
	{
        public IndentAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
		}

		/// <summary>
		/// 解析CSS文本
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseUnitless( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
    }
}
