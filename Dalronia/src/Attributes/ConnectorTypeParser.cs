/*
 * Matches an attribute value against a table of four keywords through TryParseKeyword and reports
 * the value as unknown when the match fails. Each keyword's integer equals the public constant of
 * the same meaning.
 */
using Dalronia.Collections;
using Dalronia.Publishing;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
	internal class ConnectorTypeParser : AttributeValueParser
	{
		public const int Curved=0;
		public const int Elbow=1;
		public const int None=2;
		public const int Straight=3;

		/// <summary>
		/// When adding a keyword, keep these integers equal to the constants above.
		/// </summary>
		readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=AttributeDefinition.CreateLooseValueTable
		(new object[]{
			0, "curved",
			1, "elbow",
			2, "none",
			3, "straight"
		});

		public ConnectorTypeParser()
		{
		}

		internal ConnectorTypeParser(Tag name, Tag parentName) : base(name, parentName)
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
