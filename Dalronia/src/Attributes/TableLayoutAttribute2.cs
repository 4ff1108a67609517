/*
 * Parses a table-layout attribute as "autofit" (0) or "fixed" (1) and reports any other value as
 * unknown.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class TableLayoutAttribute2 : AttributeValueParser  
	{

		public const int Autofit = 0;
		
		public const int Fixed = 1;

		/// <summary>
		/// For example, "fixed" gives 1, equal to Fixed.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "autofit", 1, "fixed"});
		
		public TableLayoutAttribute2()
		{
		}
		
		/// <summary>
		/// Hands both tags to the base parser unchanged.
		/// </summary>
		internal TableLayoutAttribute2(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			// A false lookup result triggers the report.
			if (!TryParseKeyword(context, node, valueTable))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
