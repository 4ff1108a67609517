/*
 * Parses a table-style region attribute given as one of thirteen keywords into codes 1 to 13, and
 * reports any other value; no keyword maps to 0.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class TableStyleRegionAttribute : AttributeValueParser  
	{

		/// <summary>
		/// Codes are not alphabetical: rows take 1-2, columns 3-4, vertical bands 5-6, horizontal
		/// bands 7-8, the four cell keywords 9-12 and the whole table 13.
		/// </summary>
		public const int Band1Horz = 7;
		
		public const int Band1Vert = 5;
		
		public const int Band2Horz = 8;
		
		public const int Band2Vert = 6;
		
		public const int FirstCol = 3;
		
		public const int FirstRow = 1;
		
		public const int LastCol = 4;
		
		public const int LastRow = 2;
		
		public const int NeCell = 9;
		
		public const int NwCell = 10;
		
		public const int SeCell = 11;
		
		public const int SwCell = 12;
		
		public const int WholeTable = 13;

		/// <summary>
		/// Pairs are listed alphabetically, so their codes appear out of order, but each pair still
		/// agrees with its constant; for example, "band1Horz" is 7.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{7, "band1Horz", 5, "band1Vert", 8, "band2Horz", 6, "band2Vert", 3, "firstCol", 1, "firstRow", 4, "lastCol", 2, "lastRow", 9, "neCell", 10, "nwCell", 11, "seCell", 12, "swCell", 13, "wholeTable"});
		
		public TableStyleRegionAttribute()
		{
		}
		
		internal TableStyleRegionAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
