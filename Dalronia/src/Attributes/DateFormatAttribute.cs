/*
 * Converts a date-format attribute value of "long", "medium" or "short" into code 0, 1 or 2, and
 * sends unmatched text down the shared reporting path.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class DateFormatAttribute : AttributeValueParser  
	{

		public const int Long = 0;
		
		public const int Medium = 1;
		
		public const int Short = 2;

		/// <summary>
		/// For example, "short" yields 2, the same number as Short.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "long", 1, "medium", 2, "short"});
		
		public DateFormatAttribute()
		{
		}
		
		internal DateFormatAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			// Success or failure is decided by TryParseKeyword alone; this method adds no checks
			// of its own.
			if (!TryParseKeyword(context, node, valueTable))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
