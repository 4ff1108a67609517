using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class ListAttribute : CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Any = 1;

        readonly Dalronia.Collections.StringSegmentTable<n012AAttribute> values = PropertyDefinition.CreateValueTable(Any, "any");

		internal ListAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            // The default is the "any" keyword entry, and the value is inherited when not set.
            DefaultValue2 = values["any"];
			InheritByDefault = true;
		}

		/// <summary>
		/// 문자열 파싱
		/// </summary>
		public override void Parse( StringSegment text, ElementNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( TryParseInherit( text, node ) )
                return;

            Xml.Attributes.n2588Attribute list = new Xml.Attributes.n2588Attribute();

            int index = 0;
            while( index < text.Length )
            {
                n012AAttribute o = ReadPercentage( text, ref index, node );
                if( o == null )
                    o = ReadTableValue( text, ref index, node, values );

                // Stops at the first token that is neither kind; the leftover text then makes the
                // check below report an error.
                if( o == null )
                    break;

                list.Children.Add( o );
            }

            if( index == text.Length && list.Children.Count > 0 )
            {
                node.Attributes[ this ] = list;
            }
            else
            {
                ReportUnknownValue( text, node, lineInfo, context );
            }
		}
	}
}
