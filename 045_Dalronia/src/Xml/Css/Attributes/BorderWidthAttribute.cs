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

        readonly Dalronia.Collections.StringSegmentTable<n012AAttribute> values = PropertyDefinition.CreateValueTable( Thin, "thin", Medium, "medium", Thick, "thick" );

		internal BorderWidthAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "medium" ];
			InheritByDefault= true;
        }

		/// <summary>
		/// Розбір CSS рядка
		/// </summary>
		public override void Parse( StringSegment text, ElementNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            // A number is tried before the thin, medium and thick keywords.
            if( !TryParseNumber( text, node ) && !TryParseKeyword( text, node, values ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
