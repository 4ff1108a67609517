/*
 * Turns an arrow-style attribute value into one of six integer codes by keyword lookup, and
 * reports any value the lookup rejects.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class ArrowStyleAttribute : AttributeValueParser  
	{

		public const int Block = 0;
		
		public const int Classic = 1;
		
		public const int Diamond = 2;
		
		public const int None = 3;
		
		public const int Open = 4;
		
		public const int Oval = 5;

		/// <summary>
		/// Entries alternate code then keyword, and each code equals the constant of the same name;
		/// for example, "oval" gives 5, as Oval does.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "block", 1, "classic", 2, "diamond", 3, "none", 4, "open", 5, "oval"});
		
		public ArrowStyleAttribute()
		{
		}
		
		internal ArrowStyleAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
