/*
 * Accepts a nested-element attribute as free string text, with no keyword table and no code
 * constants, and reports the value only when the string parse fails.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class NestedElementAttribute : AttributeValueParser  
	{
		
		public NestedElementAttribute()
		{
		}
		
		internal NestedElementAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!TryParseString(context, node))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
