/*
 * Parses a simpler text-alignment attribute given as one of five keywords into codes 1 to 5, and
 * reports other values; no keyword maps to 0.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class TextAlignmentSimpleAttribute : AttributeValueParser  
	{

		/// <summary>
		/// "b" sorts first but takes 5, while "ctr", "dist", "just" and "t" take 1 to 4 in order.
		/// </summary>
		public const int B = 5;
		
		public const int Ctr = 1;
		
		public const int Dist = 2;
		
		public const int Just = 3;
		
		public const int T = 4;

		/// <summary>
		/// The codes differ from TextAlignmentAttribute: "ctr" is 1 here but 7 there.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{5, "b", 1, "ctr", 2, "dist", 3, "just", 4, "t"});
		
		public TextAlignmentSimpleAttribute()
		{
		}
		
		internal TextAlignmentSimpleAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
