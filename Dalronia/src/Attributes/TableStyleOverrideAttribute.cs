/*
 * Parses a table-style override attribute given as one of twenty-eight keywords, such as
 * "headerRow" or "wholeTable", into codes 0 to 27, and reports values the table lacks.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class TableStyleOverrideAttribute : AttributeValueParser  
	{

		/// <summary>
		/// Constants are numbered in the alphabetical order of their keywords, so each code is the
		/// keyword's zero-based position in a sorted list: "blankRow" is 0, "firstColumn" is 1 and
		/// "wholeTable" is 27.
		/// </summary>
		public const int BlankRow = 0;
		
		public const int FirstColumn = 1;
		
		public const int FirstColumnStripe = 2;
		
		/// <summary>
		/// Stripes come in first and second forms, while subheadings and subtotals run to a third
		/// form; each form is its own keyword with its own code.
		/// </summary>
		public const int FirstColumnSubheading = 3;
		
		public const int FirstHeaderCell = 4;
		
		public const int FirstRowStripe = 5;
		
		public const int FirstRowSubheading = 6;
		
		public const int FirstSubtotalColumn = 7;
		
		public const int FirstSubtotalRow = 8;
		
		public const int FirstTotalCell = 9;
		
		public const int HeaderRow = 10;
		
		public const int LastColumn = 11;
		
		public const int LastHeaderCell = 12;
		
		public const int LastTotalCell = 13;
		
		public const int PageFieldLabels = 14;
		
		public const int PageFieldValues = 15;
		
		public const int SecondColumnStripe = 16;
		
		public const int SecondColumnSubheading = 17;
		
		public const int SecondRowStripe = 18;
		
		public const int SecondRowSubheading = 19;
		
		public const int SecondSubtotalColumn = 20;
		
		public const int SecondSubtotalRow = 21;
		
		public const int ThirdColumnSubheading = 22;
		
		public const int ThirdRowSubheading = 23;
		
		public const int ThirdSubtotalColumn = 24;
		
		public const int ThirdSubtotalRow = 25;
		
		public const int TotalRow = 26;
		
		public const int WholeTable = 27;

		/// <summary>
		/// For example, "pageFieldValues" is the sixteenth pair and maps to 15; adding a keyword
		/// needs a new constant and a pair here, with the codes kept distinct.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "blankRow", 1, "firstColumn", 2, "firstColumnStripe", 3, "firstColumnSubheading", 4, "firstHeaderCell", 5, "firstRowStripe", 6, "firstRowSubheading", 7, "firstSubtotalColumn", 8, "firstSubtotalRow", 9, "firstTotalCell", 10, "headerRow", 11, "lastColumn", 12, "lastHeaderCell", 13, "lastTotalCell", 14, "pageFieldLabels", 15, "pageFieldValues", 16, "secondColumnStripe", 17, "secondColumnSubheading", 18, "secondRowStripe", 19, "secondRowSubheading", 20, "secondSubtotalColumn", 21, "secondSubtotalRow", 22, "thirdColumnSubheading", 23, "thirdRowSubheading", 24, "thirdSubtotalColumn", 25, "thirdSubtotalRow", 26, "totalRow", 27, "wholeTable"});
		
		public TableStyleOverrideAttribute()
		{
		}
		
		internal TableStyleOverrideAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			// The same table instance serves every call to Parse on this object.
			if (!TryParseKeyword(context, node, valueTable))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
