/*
 * Parses a line-join attribute into code 0 for "bevel", 1 for "miter" or 2 for "round", and
 * reports any other text.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class LineJoinAttribute : AttributeValueParser  
	{

		public const int Bevel = 0;
		
		public const int Miter = 1;
		
		public const int Round = 2;

		/// <summary>
		/// Codes follow alphabetical keyword order, so a new keyword needs both a matching constant
		/// and a pair here.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "bevel", 1, "miter", 2, "round"});
		
		public LineJoinAttribute()
		{
		}
		
		internal LineJoinAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			// Nothing is returned, and the outcome is left to the base-class helpers.
			if (!TryParseKeyword(context, node, valueTable))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
