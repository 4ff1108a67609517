/*
 * Parses inherit, or a sequence of percentages and keywords, into one MultipleAttribute stored on
 * the node. A node without a value takes its ancestors' value, and the final default is any.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class ListAttribute : CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Any = 1;

        /// <summary>
        /// Only any is registered here, because inherit is handled by TryParseInherit before the
        /// list loop starts.
        /// </summary>
        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(Any, "any");

		internal ListAttribute( Tag nameTag, Tag aliasTag ): base( nameTag, aliasTag )
		{
            DefaultValue2 = values["any"];
			InheritByDefault = true;
		}

		/// <summary>
		/// 문자열 파싱
		/// </summary>
		public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
		{
            if( TryParseInherit( text, node ) )
                return;

            MultipleAttribute list = new MultipleAttribute();

            int index = 0;
            // Each pass tries a percentage and then the table; when both return null the loop
            // stops early.
            while( index < text.Length )
            {
                IAttributeValue o = ReadPercentage( text, ref index, node );
                if( o == null )
                    o = ReadTableValue( text, ref index, node, values );

                if( o == null )
                    break;

                list.Children.Add( o );
            }

            // The whole text must be consumed and give at least one item. Empty text leaves index
            // 0 equal to length 0 but no children, so it is reported.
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
