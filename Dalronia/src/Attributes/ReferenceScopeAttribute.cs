/*
 * Parses a reference-scope attribute as "External" (2) or "Internal" (1) and reports other text;
 * no keyword maps to 0.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class ReferenceScopeAttribute : AttributeValueParser  
	{

		public const int External = 2;
		
		public const int Internal = 1;

		/// <summary>
		/// These keywords begin with capitals, unlike most tables here, and the pairs list 2 before
		/// 1 in the same order as the constants.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{2, "External", 1, "Internal"});
		
		public ReferenceScopeAttribute()
		{
		}
		
		internal ReferenceScopeAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			// A failed lookup goes straight to ReportUnknownValue.
			if (!TryParseKeyword(context, node, valueTable))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
