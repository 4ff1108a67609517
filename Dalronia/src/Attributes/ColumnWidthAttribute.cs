/*
 * Maps a column-width attribute value to 0, 1 or 2 through a keyword table and reports values the
 * table rejects.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class ColumnWidthAttribute : AttributeValueParser  
	{

		public const int Medium = 0;
		
		public const int Narrow = 1;
		
		public const int Wide = 2;

		/// <summary>
		/// Codes follow the keywords' alphabetical order: "medium" is 0, "narrow" is 1 and "wide"
		/// is 2, matching the constants.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "medium", 1, "narrow", 2, "wide"});
		
		public ColumnWidthAttribute()
		{
		}
		
		/// <summary>
		/// Forwards the element and attribute tags unchanged to the base parser.
		/// </summary>
		internal ColumnWidthAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
