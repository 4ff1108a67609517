/*
 * Parses a tab-justification attribute into one of seven codes, from 1 for "bar" to 7 for "right",
 * and reports other values; no keyword maps to 0.
 */
using System;
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class TabJustificationAttribute : AttributeValueParser  
	{

		public const int Bar = 1;
		
		public const int Center = 2;
		
		public const int Clear = 3;
		
		public const int Decimal = 4;
		
		public const int Left = 5;
		
		public const int Num = 6;
		
		public const int Right = 7;

		/// <summary>
		/// Codes follow alphabetical keyword order starting at 1, so "left" is 5 and "num" is 6, as
		/// the constants declare.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{1, "bar", 2, "center", 3, "clear", 4, "decimal", 5, "left", 6, "num", 7, "right"});
		
		public TabJustificationAttribute()
		{
		}
		
		internal TabJustificationAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			// Nothing is returned, and the outcome is left to the base helpers.
			if (!TryParseKeyword(context, node, valueTable))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
