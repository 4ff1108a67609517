/*
 * Accepts the keyword auto or, failing that, any text TryParseString takes, and reports the text
 * only if both fail. auto is also the default, and a node with no stored value goes straight to
 * it.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class AutoLengthAttribute: CssValueAttribute
	{
        public const int Auto = 1;
        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Auto, "auto" );

		internal AutoLengthAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "auto" ];
		}

		/// <summary>
		/// Розбір CSS рядка
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            // The keyword table is tried first; TryParseString runs only when the keyword parse
            // returns false.
            if( !TryParseKeyword( text, node, values ) && !TryParseString( text, node ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
