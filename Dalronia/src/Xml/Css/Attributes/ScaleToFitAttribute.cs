/*
 * Accepts a length or one of inherit, auto, scale-to-fit, scale-down-to-fit and scale-up-to-fit,
 * defaulting to auto for a node with no stored value.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class ScaleToFitAttribute: CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Auto = 1;
        public const int ScaleToFit = 2;
        public const int ScaleDownToFit = 3;
        public const int ScaleUpToFit = 4;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Inherit, "inherit", Auto, "auto", ScaleToFit, "scale-to-fit", ScaleDownToFit, "scale-down-to-fit", ScaleUpToFit, "scale-up-to-fit" );

        internal ScaleToFitAttribute( Tag nameTag, Tag aliasTag )
            : base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "auto" ];
		}

		/// <summary>
		/// 문자열 파싱
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            // The length is tried first, so keywords are parsed only when TryParseLength returns
            // false, and the text is reported only if both fail.
            if( !TryParseLength( text, node ) && !TryParseKeyword( text, node, values ) )
				ReportUnknownValue( text, node, lineInfo, context );
		}
	}
}
