/*
 * Parses a style-code attribute whose keywords are "b", "bi", "i" and "p" into codes 0 to 3, and
 * reports other values.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class StyleCodeAttribute : AttributeValueParser  
	{

		public const int B = 0;
		
		public const int BoldItalic = 1;
		
		public const int I = 2;
		
		public const int P = 3;

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "b", 1, "bi", 2, "i", 3, "p"});
		
		public StyleCodeAttribute()
		{
		}
		
		internal StyleCodeAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!TryParseKeyword(context, node, valueTable))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
