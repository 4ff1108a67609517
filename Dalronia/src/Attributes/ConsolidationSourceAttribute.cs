/*
 * Reads a consolidation-source attribute as one of four keywords, "consolidation", "external",
 * "scenario" or "worksheet", which give codes 0 to 3, and reports anything else.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class ConsolidationSourceAttribute : AttributeValueParser  
	{

		public const int Consolidation = 0;
		
		public const int External = 1;
		
		public const int Scenario = 2;
		
		public const int Worksheet = 3;

		/// <summary>
		/// Codes are assigned in the keywords' alphabetical order and must stay in step with the
		/// constants above.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "consolidation", 1, "external", 2, "scenario", 3, "worksheet"});
		
		public ConsolidationSourceAttribute()
		{
		}
		
		/// <summary>
		/// Passes the element and attribute tags on to the base parser.
		/// </summary>
		internal ConsolidationSourceAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
