/*
 * Parses start, end, left, right, inside, outside or alternate. There is no inherit keyword, but
 * InheritByDefault makes an unset node take its nearest ancestor's value, ending at start.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class SidesAttribute: CssValueAttribute
    {
        public const int Start = 1;
        public const int End = 2;
        public const int Left = 3;
        public const int Right = 4;
        public const int Inside = 5;
        public const int Outside = 6;
        public const int Alternate = 7;

        /// <summary>
        /// The constants start at 1, and each one precedes the keyword it stands for.
        /// </summary>
        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Start, "start", End, "end", Left, "left", Right, "right", Inside, "inside", Outside, "outside", Alternate, "alternate" );

        internal SidesAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = values[ "start" ];
			InheritByDefault = true;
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
