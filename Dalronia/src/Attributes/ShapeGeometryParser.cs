/*
 * Matches an attribute value against a table of four keywords through TryParseKeyword and reports
 * it as unknown when the match fails; the constants carry the same integers the table pairs with
 * each keyword.
 */
using Dalronia.Collections;
using Dalronia.Publishing;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
	internal class ShapeGeometryParser : AttributeValueParser
	{
		public const int Custom=0;
		public const int None=1;
		public const int Rect=2;
		public const int Segments=3;

		/// <summary>
		/// The table alone assigns these integers, so they must stay equal to the constants above.
		/// </summary>
		readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=AttributeDefinition.CreateLooseValueTable
		(new object[]{
			0, "custom",
			1, "none",
			2, "rect",
			3, "segments"
		});

		public ShapeGeometryParser()
		{
		}

		internal ShapeGeometryParser(Tag name, Tag parentName) : base(name, parentName)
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
