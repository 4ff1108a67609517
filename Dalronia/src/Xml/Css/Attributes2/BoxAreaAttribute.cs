/*
 * Parses the keywords border and padding, keeping the value that Add returns for border as
 * ParsedValue. In xslt mode a single keyword is read. Otherwise a comma-separated list is read,
 * with each item checked against the table.
 */
using Dalronia.Drawing;
using Dalronia.Xml.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Css.Attributes2
	{
	internal class BoxAreaAttribute : CssValueParser2
		{
		private readonly AttributeTable dictionary = new AttributeTable();

		internal BoxAreaAttribute(Tag resolver, Tag owner)
			: base(resolver, owner, false, 0)
			{
			ParsedValue = dictionary.Add("border", 1);

			dictionary.Add("padding", 2);
			}

		protected internal override bool Read(NumberReader value, ref int start, ref int length, bool xslt, IXmlNode source, out IAttributeValue attr)
			{
			if (xslt)
				return ReadKeyword(value, ref start, ref length, true, out attr, dictionary);
			return ReadSequence(value, ref start, ref length, xslt, source, out attr, ',');
			}

		protected override bool ReadItem(NumberReader value, ref int start, ref int length, bool xslt, IXmlNode source, out IAttributeValue attr)
			{
			// Items in the list are read as keywords with the xslt flag forced to true.
			return ReadKeyword(value, ref start, ref length, true, out attr, dictionary);
			}
		}
	}
