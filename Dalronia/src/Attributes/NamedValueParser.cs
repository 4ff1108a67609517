/*
 * Reads an attribute value as a list matched against BooleanValue.BooleanNames. The list is stored
 * only when the whole text is consumed; otherwise the value is reported as unknown.
 */
using Dalronia.Publishing;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
	internal class NamedValueParser : AttributeValueParser
	{
		public NamedValueParser()
		{
		}

		internal NamedValueParser(Tag name, Tag parentName) : base(name, parentName)
		{
		}

		public override void Parse(NumberReader value, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
		{
			if(!TryReadAttributeList(value, node, BooleanValue.BooleanNames))
			{
				ReportUnknownValue(value, node, lineInfo, context);
			}
		}
	}
}
