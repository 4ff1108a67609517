/*
 * Maps a line-cap attribute value of "flat", "round" or "square" to 0, 1 or 2, and reports
 * anything else as unknown.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class LineCapAttribute : AttributeValueParser  
	{

		public const int Flat = 0;
		
		public const int Round = 1;
		
		public const int Square = 2;

		/// <summary>
		/// Round is 1 here, while LineJoinAttribute gives its Round the value 2, so the two code
		/// sets are separate.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "flat", 1, "round", 2, "square"});
		
		public LineCapAttribute()
		{
		}
		
		internal LineCapAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
