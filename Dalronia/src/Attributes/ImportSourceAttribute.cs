/*
 * Parses an import-source attribute into code 0 for "queryTable", 1 for "worksheet" or 2 for
 * "xml", and reports other values.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class ImportSourceAttribute : AttributeValueParser  
	{

		public const int QueryTable = 0;
		
		public const int Worksheet = 1;
		
		public const int Xml = 2;

		/// <summary>
		/// The keyword "queryTable" keeps its capital T, and the constants mirror these three
		/// codes.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "queryTable", 1, "worksheet", 2, "xml"});
		
		public ImportSourceAttribute()
		{
		}
		
		internal ImportSourceAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			// On failure, the same node and line info are passed to ReportUnknownValue.
			if (!TryParseKeyword(context, node, valueTable))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
