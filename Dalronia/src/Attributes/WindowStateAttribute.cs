/*
 * Parses a window-state attribute as "maximized", "minimized" or "restored" into 0, 1 or 2, and
 * reports any other value as unknown.
 */
using System.Xml;
using Dalronia.Xml;
using Dalronia.Publishing;


namespace Dalronia.Attributes
{
	internal class WindowStateAttribute : AttributeValueParser  
	{

		public const int Maximized = 0;
		
		public const int Minimized = 1;
		
		public const int Restored = 2;

		/// <summary>
		/// Codes follow alphabetical keyword order, so "restored" gives 2, equal to Restored.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> valueTable = Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{0, "maximized", 1, "minimized", 2, "restored"});
		
		public WindowStateAttribute()
		{
		}
		
		/// <summary>
		/// Passes both tags to the base parser, while the parameterless constructor sets nothing.
		/// </summary>
		internal WindowStateAttribute(Tag elementTag, Tag attributeTag) : base(elementTag, attributeTag)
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
