/*
 * Holds the same eleven resolution keywords and codes as ScreenResolutionAttribute and parses a
 * value by the same keyword lookup, reporting values the table lacks.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class ScreenResolutionListAttribute : AttributeValueParser  
	{
		public const int Resolution1024x768 = 0;
		
		public const int Resolution1152x882 = 1;
		
		public const int Resolution1152x900 = 2;
		
		public const int Resolution1280x1024 = 3;
		
		public const int Resolution1600x1200 = 4;
		
		public const int Resolution1800x1440 = 5;
		
		public const int Resolution1920x1200 = 6;
		
		public const int Resolution544x376 = 7;
		
		public const int Resolution640x480 = 8;
		
		public const int Resolution720x512 = 9;
		
		public const int Resolution800x600 = 10;

		/// <summary>
		/// This table is built per instance and is not shared with ScreenResolutionAttribute, so a
		/// change to one table must be copied to the other to keep the codes equal.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "1024x768", 1, "1152x882", 2, "1152x900", 3, "1280x1024", 4, "1600x1200", 5, "1800x1440", 6, "1920x1200", 7, "544x376", 8, "640x480", 9, "720x512", 10, "800x600"});
		
		public ScreenResolutionListAttribute()
		{
		}
		
		internal ScreenResolutionListAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			// For example, "640x480" gives 8, the value of Resolution640x480.
			if (!TryParseKeyword(context, node, valueTable))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
