/*
 * Parses a true/false keyword property that also accepts inherit. The constructor arguments choose
 * whether lookups climb to parent nodes and which keyword is the default.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class InheritableBooleanAttribute : CssValueAttribute
	{
        public const int Inherit = 0;
        public const int False = 1;
        public const int True = 2;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(Inherit, "inherit", False, "false", True, "true" );

        internal InheritableBooleanAttribute( Tag nameTag, Tag aliasTag, bool defaultValue, bool inheritByDefault )
			: base( nameTag, aliasTag )
		{
			this.InheritByDefault = inheritByDefault;
            // For example, defaultValue true stores the table entry for "true", constant True = 2,
            // as DefaultValue2.
            this.DefaultValue2 = values[ defaultValue ? "true" : "false" ];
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
