/*
 * Matches an attribute value against a table of three keywords through TryParseKeyword and reports
 * it as unknown when the match fails; the public constants 0 to 2 repeat the table's integers.
 */
using Dalronia.Collections;
using Dalronia.Publishing;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
	internal class ChildDescendantSelfParser : AttributeValueParser
	{
		public const int Child=0;
		public const int Descendant=1;
		public const int Self=2;

		/// <summary>
		/// The table alone assigns each keyword its integer, so these entries must stay equal to
		/// the constants above.
		/// </summary>
		readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=AttributeDefinition.CreateLooseValueTable
		(new object[]{
			0, "ch",
			1, "des",
			2, "self"
		});

		public ChildDescendantSelfParser()
		{
		}

		internal ChildDescendantSelfParser(Tag name, Tag parentName) : base(name, parentName)
		{
		}

		public override void Parse(NumberReader value, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
		{
			if(!TryParseKeyword(value, node, keywords))
			{
				ReportUnknownValue(value, node, lineInfo, context);
			}
		}
	}
}
