/*
 * Parses a vertical-alignment attribute as "auto", "baseline", "bottom", "center" or "top" into
 * codes 1 to 5, and reports other values.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class VerticalAlignmentAttribute : AttributeValueParser  
	{

		public const int Auto = 1;
		
		public const int Baseline = 2;
		
		public const int Bottom = 3;
		
		public const int Center = 4;
		
		public const int Top = 5;

		/// <summary>
		/// Unlike the other keyword parsers here, this table comes from CreateValueTable rather
		/// than CreateLooseValueTable, but its keywords and codes still pair as the constants say.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateValueTable(new object[]{1, "auto", 2, "baseline", 3, "bottom", 4, "center", 5, "top"});
		
		public VerticalAlignmentAttribute()
		{
		}
		
		internal VerticalAlignmentAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
