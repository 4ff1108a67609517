/*
 * Parses the background shorthand as a comma-separated list of layers. Each layer is read as eight
 * slots, and each slot is handed to one of the background longhand parsers taken from the property
 * table.
 */
using Dalronia.Drawing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Css.Attributes2
	{
	internal class ShorthandAttribute : CssValueParser2
		{
		private readonly CssValueParser2[] parsers;

		public ShorthandAttribute(Tag resolver, Tag owner, PropertyTable properties)
			: base(resolver, owner, false, 0)
			{
			// The position of each parser in this array is its slot index in ReadSlot, so
			// reordering the array changes which parser reads which slot.
			parsers = new CssValueParser2[]
				{
				properties.BackgroundColor,
				properties.BackgroundImage,
				properties.BackgroundRepeat,
				properties.BackgroundPosition,
				properties.BackgroundSize,
				properties.BackgroundAttachment,
				properties.BackgroundClip,
				properties.BackgroundOrigin
				};
			}

		protected internal override bool Read(NumberReader value, ref int start, ref int length, bool xslt, IXmlNode source, out IAttributeValue attr)
			{
			return ReadSequence(value, ref start, ref length, xslt, source, out attr, ',');
			}

		protected override bool ReadItem(NumberReader value, ref int start, ref int length, bool xslt, IXmlNode source, out IAttributeValue attr)
			{
			// The slot count of 8 matches the length of the parsers array. Slots are read with the
			// xslt flag forced to true.
			return ReadSlots(value, ref start, ref length, true, source, out attr, 8);
			}

		protected override bool ReadSlot(NumberReader value, ref int start, ref int length, bool xslt, IXmlNode source, out IAttributeValue attr, int index)
			{
			// The slot index selects a parser directly. An index above 7 would throw from the
			// array access.
			return parsers[index].Read(value, ref start, ref length, xslt, source, out attr);
			}
		}
	}
