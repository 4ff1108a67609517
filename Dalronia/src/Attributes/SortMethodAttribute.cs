/*
 * Parses a sort-method attribute into one of seven codes, from 0 for "ascending" to 6 for "none",
 * and reports any other value.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	/// <summary>
	/// The class adds only constants and a keyword table to the base parser.
	/// </summary>
	internal class SortMethodAttribute : AttributeValueParser  
	{

		public const int Ascending = 0;
		
		public const int AscendingAlpha = 1;
		
		public const int AscendingNatural = 2;
		
		public const int Descending = 3;
		
		public const int DescendingAlpha = 4;
		
		public const int DescendingNatural = 5;
		
		public const int None = 6;

		/// <summary>
		/// Codes run in the keywords' alphabetical order, for example "ascendingAlpha" is 1 and
		/// "descendingNatural" is 5; each code is a literal, so the table and the constants must be
		/// edited together.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "ascending", 1, "ascendingAlpha", 2, "ascendingNatural", 3, "descending", 4, "descendingAlpha", 5, "descendingNatural", 6, "none"});
		
		public SortMethodAttribute()
		{
		}
		
		internal SortMethodAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
