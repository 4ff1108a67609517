/*
 * Parses one of nine side keywords, from inherit to none, and reports other text. InheritByDefault
 * stays false, so a node with no stored value returns none directly.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class PageSideAttribute: CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Before = 1;
        public const int Start = 2;
        public const int End = 3;
        public const int Left = 4;
        public const int Right = 5;
        public const int Inside = 6;
        public const int Outside = 7;
        public const int None = 8;

        /// <summary>
        /// The numbering differs from DividerAttribute's: for example, start is 2 here and 1 there.
        /// </summary>
        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(Inherit, "inherit", Before, "before", Start, "start", End, "end", Left, "left", Right, "right", Inside, "inside", Outside, "outside", None, "none" );

        internal PageSideAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "none" ];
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
