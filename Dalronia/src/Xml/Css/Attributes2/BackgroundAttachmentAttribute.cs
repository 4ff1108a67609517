/*
 * Parses the keywords scroll, fixed and local. The value that Add returns for scroll is stored in
 * ParsedValue. In xslt mode the value is read as a single keyword. Otherwise it is read as a
 * comma-separated sequence, and each item is matched against the same keyword table.
 */
using Dalronia.Drawing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Collections;

namespace Dalronia.Xml.Css.Attributes2
	{
	internal class BackgroundAttachmentAttribute : CssValueParser2
		{
		private readonly AttributeTable dictionary = new AttributeTable();

		public BackgroundAttachmentAttribute(Tag resolver, Tag owner)
			: base(resolver, owner, false, 0)
			{
			// The entry for scroll is added first and its result kept as ParsedValue, before the
			// other keywords are added.
			ParsedValue = dictionary.Add("scroll", 2);

			dictionary.Add("fixed", 1);
			dictionary.Add("local", 3);
			}

		protected internal override bool Read(NumberReader value, ref int start, ref int length, bool xslt, IXmlNode source, out IAttributeValue attr)
			{
			if (xslt)
				return ReadKeyword(value, ref start, ref length, xslt, out attr, dictionary);
			return ReadSequence(value, ref start, ref length, xslt, source, out attr, ',');
			}

		protected override bool ReadItem(NumberReader value, ref int start, ref int length, bool xslt, IXmlNode source, out IAttributeValue attr)
			{
			// Each sequence item is read as a keyword with the xslt flag forced to true.
			return ReadKeyword(value, ref start, ref length, true, out attr, dictionary);
			}
		}
	}
