/*
 * Parses a text-alignment attribute given as one of seven keywords into codes 1 to 7, and reports
 * other values; no keyword maps to 0.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class TextAlignmentAttribute : AttributeValueParser  
	{

		/// <summary>
		/// "ctr" sorts first but takes 7, while "dist" through "thaiDist" take 1 to 6 in
		/// alphabetical order.
		/// </summary>
		public const int Ctr = 7;
		
		public const int Dist = 1;
		
		public const int Just = 2;
		
		public const int JustLow = 3;
		
		public const int L = 4;
		
		public const int R = 5;
		
		public const int ThaiDist = 6;

		/// <summary>
		/// The single-letter keywords "l" and "r" map to 4 and 5.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{7, "ctr", 1, "dist", 2, "just", 3, "justLow", 4, "l", 5, "r", 6, "thaiDist"});
		
		public TextAlignmentAttribute()
		{
		}
		
		internal TextAlignmentAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
