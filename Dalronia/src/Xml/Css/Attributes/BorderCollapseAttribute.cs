/*
 * Parses the keywords inherit, collapse, collapse-with-precedence and separate. Because
 * InheritByDefault is set, a node without a value takes its nearest ancestor's value, and collapse
 * applies only when no ancestor up to the root has one.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class BorderCollapseAttribute: CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Collapse = 1;
        public const int CollapseWithPrecedence = 2;
        public const int Separate = 3;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Inherit, "inherit", Collapse, "collapse", CollapseWithPrecedence, "collapse-with-precedence", Separate, "separate" );

		internal BorderCollapseAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "collapse" ];
			InheritByDefault = true;
		}

		/// <summary>
		/// 문자열 파싱
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseKeyword( text, node, values ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
