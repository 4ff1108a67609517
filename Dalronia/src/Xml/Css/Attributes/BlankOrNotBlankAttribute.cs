/*
 * Reads one of the keywords inherit, blank, not-blank or any into the node's attributes and
 * reports anything else. InheritByDefault stays false, so a node with no stored value returns the
 * default any without looking at its parents.
 */
using System.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Collections;

namespace Dalronia.Xml.Css.Attributes
{
    internal class BlankOrNotBlankAttribute: CssValueAttribute
	{
        public const int Inherit = 0;
        public const int Blank = 1;
        public const int NotBlank = 2;
        public const int Any = 3;

        readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable( Inherit, "inherit", Blank, "blank", NotBlank, "not-blank", Any, "any" );

        internal BlankOrNotBlankAttribute( Tag nameTag, Tag aliasTag )
            : base( nameTag, aliasTag )
		{
            DefaultValue2 = values["any"];
		}

        public override void Parse( NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context )
        {
            if( !TryParseKeyword( text, node, values ) )
                ReportUnknownValue( text, node, lineInfo, context );
        }
	}
}
