/*
 * Parses an overlap attribute as "never" (0) or "overlap" (1) and reports any other value.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	/// <summary>
	/// Each instance builds its own table in the field initializer, before either constructor body
	/// runs.
	/// </summary>
	internal class OverlapAttribute : AttributeValueParser  
	{

		public const int Never = 0;
		
		public const int Overlap = 1;

		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "never", 1, "overlap"});
		
		public OverlapAttribute()
		{
		}
		
		internal OverlapAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
		{

		}



		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			// Calls the shared keyword helper with this class's table.
			if (!TryParseKeyword(context, node, valueTable))
			{
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	}
}
