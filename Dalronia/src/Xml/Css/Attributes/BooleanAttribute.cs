/*
 * Holds a true/false keyword property whose default and inheritance are chosen per instance by the
 * constructor, and reports any other text. Unlike InheritableBooleanAttribute it has no inherit
 * keyword.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class BooleanAttribute: CssValueAttribute
	{
        public const int False = 1;
        public const int True = 2;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( False, "false", True, "true" );

		internal BooleanAttribute( Tag nameTag, Tag aliasTag, bool defaultValue, bool inheritByDefault ): base( nameTag, aliasTag )
		{
			this.InheritByDefault = inheritByDefault;
            // For example, defaultValue false picks the entry registered for "false", constant
            // False = 1.
            this.DefaultValue2 = values[ defaultValue ? "true": "false" ];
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
