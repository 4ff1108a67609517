/*
 * Reads a measure-unit attribute as one of five short keywords, turns it into a code from 0 to 4,
 * and reports values the table lacks.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class MeasureUnitAttribute : AttributeValueParser  
	{

		public const int Auto = 0;
		
		public const int Cust = 1;
		
		public const int Percent = 2;
		
		public const int Pos = 3;
		
		public const int Val = 4;

		/// <summary>
		/// Keywords are used exactly as listed, such as "cust" and "pos"; "auto" is 0 and "val" is
		/// 4, matching the constants.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "auto", 1, "cust", 2, "percent", 3, "pos", 4, "val"});
		
		public MeasureUnitAttribute()
		{
		}
		
		internal MeasureUnitAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
