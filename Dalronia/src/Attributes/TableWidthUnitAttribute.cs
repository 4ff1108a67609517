/*
 * Parses a table-width-unit attribute as "auto", "dxa", "nil" or "pct" into codes 1 to 4 and
 * reports other values; no keyword maps to 0.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class TableWidthUnitAttribute : AttributeValueParser  
	{

		public const int Auto = 1;
		
		public const int Dxa = 2;
		
		public const int Nil = 3;
		
		public const int Pct = 4;

		/// <summary>
		/// Keywords are short forms used as written, and "nil" is an ordinary keyword here with
		/// code 3, not a null value.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{1, "auto", 2, "dxa", 3, "nil", 4, "pct"});
		
		public TableWidthUnitAttribute()
		{
		}
		
		internal TableWidthUnitAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
