/*
 * Matches an attribute value against a table of twelve keywords through TryParseKeyword and
 * reports it as unknown when the match fails. The integers 0 to 11 paired with the keywords are
 * the same numbers the public constants name.
 */
using Dalronia.Collections;
using Dalronia.Publishing;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
	internal class ImageColorModeParser : AttributeValueParser
	{
		public const int Auto=0;
		public const int Black=1;
		public const int BlackTextAndLines=2;
		public const int Color=3;
		public const int GrayOutline=4;
		public const int GrayScale=5;
		public const int Hide=6;
		public const int HighContrast=7;
		public const int InverseGray=8;
		public const int LightGrayscale=9;
		public const int Undrawn=10;
		public const int White=11;

		/// <summary>
		/// The keywords are listed alphabetically and numbered in that order. A keyword inserted in
		/// the middle would shift every later integer, and each matching constant would have to
		/// move with it.
		/// </summary>
		readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=AttributeDefinition.CreateLooseValueTable
		(new object[]{
			0, "auto",
			1, "black",
			2, "blackTextAndLines",
			3, "color",
			4, "grayOutline",
			5, "grayScale",
			6, "hide",
			7, "highContrast",
			8, "inverseGray",
			9, "lightGrayscale",
			10, "undrawn",
			11, "white"
		});

		public ImageColorModeParser()
		{
		}

		internal ImageColorModeParser(Tag name, Tag parentName) : base(name, parentName)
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
