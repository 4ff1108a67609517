/*
 * Parses an attribute value as a sequence of axis keywords. The keyword table pairs each integer
 * with its keyword, and the public constants repeat those integers. Parse passes the text and the
 * table to the list reader and reports the value as unknown when reading fails.
 */
using Dalronia.Collections;
using Dalronia.Publishing;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
	internal class AxisParser : AttributeValueParser
	{
		public const int Self=0;
		public const int Child=1;
		public const int Descendant=2;
		public const int DescendantOrSelf=3;
		public const int Parent=4;
		public const int Ancestor=5;
		public const int AncestorOrSelf=6;
		public const int FollowingSibling=7;
		public const int PrecedingSibling=8;
		public const int Following=9;
		public const int Preceding=10;
		public const int Root=11;
		public const int None=12;

		readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=AttributeDefinition.CreateLooseValueTable
		(new object[]{
			0, "self",
			1, "ch",
			2, "des",
			3, "desOrSelf",
			4, "par",
			5, "ancst",
			6, "ancstOrSelf",
			7, "followSib",
			8, "precedSib",
			9, "follow",
			10, "preced",
			11, "root",
			12, "none"
		});

		public AxisParser()
		{
		}

		internal AxisParser(Tag name, Tag parentName) : base(name, parentName)
		{
		}

		public override void Parse(NumberReader value, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext context)
		{
			// This succeeds only when the whole text is consumed as a list. On failure the node
			// keeps no value from this parser.
			if(!TryReadAttributeList(value, node, keywords))
			{
				ReportUnknownValue(value, node, lineInfo, context);
			}
		}
	}
}
