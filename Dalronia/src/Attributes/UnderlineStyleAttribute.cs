/*
 * Parses an underline-style attribute given as one of six keywords into codes 1 to 6, and reports
 * other values; no keyword maps to 0, and "none" is an ordinary keyword with code 5.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class UnderlineStyleAttribute : AttributeValueParser  
	{

		public const int Dot = 1;
		
		public const int Heavy = 2;
		
		public const int Hyphen = 3;
		
		public const int MiddleDot = 4;
		
		public const int None = 5;
		
		public const int Underscore = 6;

		/// <summary>
		/// Codes follow alphabetical keyword order, from "dot" at 1 to "underscore" at 6, and
		/// "middleDot" keeps its capital D.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{1, "dot", 2, "heavy", 3, "hyphen", 4, "middleDot", 5, "none", 6, "underscore"});
		
		public UnderlineStyleAttribute()
		{
		}
		
		internal UnderlineStyleAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
