/*
 * Takes an integer or one of the keywords inherit and force, trying the integer first, and reports
 * anything else. The constructor sets no default and leaves InheritByDefault false.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class ForceAttribute: CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Force = 1;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Inherit, "inherit", Force, "force" );

		internal ForceAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
		}

		/// <summary>
		/// 스트링 파싱
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( !TryParseInteger( text, node ) && !TryParseKeyword( text, node, values ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
