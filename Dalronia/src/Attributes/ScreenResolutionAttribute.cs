/*
 * Parses a screen-resolution attribute written like "800x600" into one of eleven codes, and
 * reports any keyword the table lacks.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class ScreenResolutionAttribute : AttributeValueParser  
	{

		/// <summary>
		/// A C# name cannot begin with a digit, so each keyword's constant carries the Resolution
		/// prefix.
		/// </summary>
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
		/// Codes follow string order, not pixel size: "1024x768" sorts before "544x376" because '1'
		/// precedes '5', so it gets 0, while "544x376" gets 7 and "800x600" gets 10.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "1024x768", 1, "1152x882", 2, "1152x900", 3, "1280x1024", 4, "1600x1200", 5, "1800x1440", 6, "1920x1200", 7, "544x376", 8, "640x480", 9, "720x512", 10, "800x600"});
		
		public ScreenResolutionAttribute()
		{
		}
		
		internal ScreenResolutionAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
