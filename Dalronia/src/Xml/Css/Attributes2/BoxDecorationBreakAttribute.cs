/*
 * Parses exactly one keyword from continuous, bounding-box and each-box, with no list form. The
 * value that Add returns for continuous is stored in ParsedValue.
 */
using Dalronia.Drawing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Collections;

namespace Dalronia.Xml.Css.Attributes2
	{
	internal class BoxDecorationBreakAttribute : CssValueParser2
		{
		private readonly AttributeTable dictionary = new AttributeTable();

		internal BoxDecorationBreakAttribute(Tag resolver, Tag owner)
			: base(resolver, owner, false, 0)
			{
			ParsedValue = dictionary.Add("continuous", 3);

			dictionary.Add("bounding-box", 1);
			dictionary.Add("each-box", 2);
			}

		protected internal override bool Read(NumberReader value, ref int start, ref int length, bool xslt, IXmlNode source, out IAttributeValue attr)
			{
			// Reads a single keyword, with the caller's xslt flag passed through.
			return ReadKeyword(value, ref start, ref length, xslt, out attr, dictionary);
			}
		}
	}
