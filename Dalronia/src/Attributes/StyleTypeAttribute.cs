/*
 * Parses a style-type attribute into codes 1 to 4 and reports unmatched text; no keyword yields 0.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class StyleTypeAttribute : AttributeValueParser  
	{

		/// <summary>
		/// The constants are declared in alphabetical order, not in code order.
		/// </summary>
		public const int Character = 1;
		
		public const int Numbering = 3;
		
		public const int Paragraph = 2;
		
		public const int Table = 4;

		/// <summary>
		/// Both "numbering" and "list" map to 3, so either spelling gives the Numbering code, and
		/// the table holds five keywords for four constants.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{1, "character", 3, "numbering", 3, "list", 2, "paragraph", 4, "table"});
		
		public StyleTypeAttribute()
		{
		}
		
		internal StyleTypeAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
