/*
 * Reads an attribute value as a string of 0 and 1 digits, stores it as a number with kind None,
 * and reports any other text as an unknown value.
 */
using Dalronia.Publishing;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
	internal class BinaryParser : AttributeValueParser
	{
		public BinaryParser()
		{
		}

		internal BinaryParser(Tag name, Tag parentName) : base(name, parentName)
		{
		}

		public override void Parse(NumberReader value, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
		{
			if(!TryParseBinary(value, node))
			{
				ReportUnknownValue(value, node, lineInfo, context);
			}
		}
	}
}
