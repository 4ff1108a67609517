/*
 * Parses one of ten border style keywords, none through outset, into the node's attributes and
 * reports any other text. There is no inherit keyword, but InheritByDefault makes a node without a
 * value take its nearest ancestor's value. The lookup falls back to none only at the root.
 */
using System;
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class BorderStyleAttribute: CssValueAttribute
    {
        public const int None = 1;
        public const int Hidden = 2;
        public const int Dotted = 3;
        public const int Dashed = 4;
        public const int Solid = 5;
        public const int Double = 6;
        public const int Groove = 7;
        public const int Ridge = 8;
        public const int Inset = 9;
        public const int Outset = 10;

        /// <summary>
        /// Each constant is passed just before the keyword it stands for, so a new style needs both
        /// a constant and a pair added here.
        /// </summary>
        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( None, "none", Hidden, "hidden", Dotted, "dotted", Dashed, "dashed", Solid, "solid", Double, "double", Groove, "groove", Ridge, "ridge", Inset, "inset", Outset, "outset" );

        internal BorderStyleAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "none" ];
			InheritByDefault= true;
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
