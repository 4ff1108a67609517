/*
 * Parses a compound-line attribute into one of five codes, from 0 for "single" to 4 for
 * "thinThin", and reports any other text as unknown.
 */
using System;
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	/// <summary>
	/// Apart from the constants, the keyword table is this class's only field.
	/// </summary>
	internal class CompoundLineAttribute : AttributeValueParser  
	{

		public const int Single = 0;
		
		public const int ThickBetweenThin = 1;
		
		public const int ThickThin = 2;
		
		public const int ThinThick = 3;
		
		public const int ThinThin = 4;

		/// <summary>
		/// Keywords are camel-case as written, such as "thickBetweenThin", and each pair's code
		/// matches the constant with the same name.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "single", 1, "thickBetweenThin", 2, "thickThin", 3, "thinThick", 4, "thinThin"});
		
		public CompoundLineAttribute()
		{
		}
		
		internal CompoundLineAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
