/*
 * Parses one of nine side keywords: inherit, before, after, start, end, top, bottom, left or
 * right. A node without a value takes its ancestors' value, and at the root the default is before.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class SideAttribute: CssValueAttribute
    {
        public const int Inherit = 0;
        public const int Before = 1;
        public const int After = 2;
        public const int Start = 3;
        public const int End = 4;
        public const int Top = 5;
        public const int Bottom = 6;
        public const int Left = 7;
        public const int Right = 8;

        /// <summary>
        /// Each constant is passed just before its keyword, and Before is 1 here, unlike
        /// PageSideAttribute's numbering.
        /// </summary>
        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Inherit, "inherit", Before, "before", After, "after", Start, "start", End, "end", Top, "top", Bottom, "bottom", Left, "left", Right, "right" );

		internal SideAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "before" ];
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
