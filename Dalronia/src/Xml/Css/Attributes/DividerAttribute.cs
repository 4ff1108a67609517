/*
 * Parses one of nine placement keywords (inherit, start, end, left, right, inside, outside, both
 * or none) and reports other text. InheritByDefault stays false, so a node with no stored value
 * goes straight to the default none without looking at its parents.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class DividerAttribute: CssValueAttribute
    {
        public const int Inherit = 0;
        public const int Start = 1;
        public const int End = 2;
        public const int Left = 3;
        public const int Right = 4;
        public const int Inside = 5;
        public const int Outside = 6;
        public const int Both = 7;
        public const int None = 8;

        /// <summary>
        /// Each constant is passed just before the keyword it stands for; the order of pairs does
        /// not matter, but every keyword needs its number.
        /// </summary>
        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Inherit, "inherit", Start, "start", End, "end", Left, "left", Right, "right", Inside, "inside", Outside, "outside", Both, "both", None, "none" );

        internal DividerAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "none" ];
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
