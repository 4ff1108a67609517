/*
 * Accepts a number or one of thin, medium or thick. A node without a value takes its ancestors'
 * value, and the default is medium.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class BorderWidthAttribute: CssValueAttribute
    {
        public const int Thin = 1;
        public const int Medium = 2;
        public const int Thick = 3;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Thin, "thin", Medium, "medium", Thick, "thick" );

		internal BorderWidthAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "medium" ];
			InheritByDefault= true;
        }

		/// <summary>
		/// Розбір CSS рядка
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            // The number parse runs first; keywords are tried only when it returns false, and the
            // text is reported only if both fail.
            if( !TryParseNumber( text, node ) && !TryParseKeyword( text, node, values ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
