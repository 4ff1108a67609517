/*
 * Parses the alignment keywords inherit, auto, before, center and after into a node's attributes
 * and reports any other text. Because InheritByDefault is set, a lookup on a node without a value
 * climbs through its parents before falling back to auto.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class AlignmentAttribute: CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Auto = 1;
        public const int Before = 2;
        public const int Center = 3;
        public const int After = 4;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(Inherit, "inherit", Auto, "auto", Before, "before", Center, "center", After, "after" );

        internal AlignmentAttribute( Tag nameTag, Tag aliasTag )
            : base( nameTag, aliasTag )
		{
            // The key must be one of the strings registered in values above.
            DefaultValue2 = values[ "auto" ];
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
