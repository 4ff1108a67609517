/*
 * Parses a value with no keyword table of its own, passing the input straight to ReadDefaultValue.
 */
using Dalronia.Drawing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Css.Attributes2
	{
	internal class PlainAttribute : CssValueParser2
		{
		public PlainAttribute(Tag resolver, Tag owner)
			: base(resolver, owner, false, 0)
			{
			}

		protected internal override bool Read(NumberReader value, ref int start, ref int length, bool xslt, IXmlNode source, out IAttributeValue attr)
			{
			// Reads whatever ReadDefaultValue accepts, with the caller's xslt flag passed through.
			return ReadDefaultValue(value, ref start, ref length, xslt, out attr);
			}
		}
	}
