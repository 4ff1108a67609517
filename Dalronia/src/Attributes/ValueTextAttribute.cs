/*
 * Accepts a value-text attribute as a token list, with no keyword table or code constants, and
 * reports the value only when the token-list parse fails.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class ValueTextAttribute : AttributeValueParser  
	{
		
		public ValueTextAttribute()
		{
		}
		
		internal ValueTextAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!TryParseTokenList(context, node))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
