/*
 * Reads a stylesheet element tree into a Stylesheet. Load points the reader at the target,
 * registers one handler and one target dictionary per collection NameId, then walks the root's
 * children. ReadCollection hands each child of a known collection, with its position, to that
 * handler. Handlers build Font, Border, fill color, NumberFormat or RenderOptions objects,
 * decoding colors through ReadColor, and add them to the target dictionary; attributes and
 * elements are matched by numeric name codes and hashes.
 */
using System;
using System.Collections.Generic;

namespace Dalronia.Rendering.Styles
{
	using Dalronia.Drawing;
	using Dalronia.Xml;
	using Dalronia.Xml.Attributes;
	using Dalronia.Documents.Theme;
	using Dalronia.Publishing;
	using Dalronia.OpenXml.Utilities;

	class StylesheetReader: AttributeHelpers
	{
		/// <summary>
		/// Every collection handler shares this signature: the child element, its position in the
		/// collection, and the dictionary to add the result to.
		/// </summary>
		delegate void ElementHandler(DocumentElement2 element, int index, Dictionary<int, object> items);
		

		Dictionary<int, ElementHandler> handlers=new Dictionary<int, ElementHandler>();
		Dictionary<int, Dictionary<int, object>> collections = new Dictionary<int, Dictionary<int, object>>();

		private CoreSchemaLoader schemaLoader;
		/// <summary>
		/// ReadFont can run before Load, and theme colors are then resolved against this instance,
		/// whose Theme is never set here.
		/// </summary>
		private Stylesheet stylesheet=new Stylesheet();
		
		public StylesheetReader(CoreSchemaLoader loader)
		{
			schemaLoader = loader;
		}

		/// <summary>
		/// Skips a collection when either its handler or its target dictionary is missing, so
		/// unknown collection elements are ignored. Children are passed with their zero-based
		/// position, which becomes the key for every handler except ReadNumberFormat.
		/// </summary>
		private void ReadCollection(DocumentElement2 collection)
		{
			AttributeHelpers.GetAttributeLength(collection, 1132);

			ElementHandler handler = null;
			Dictionary<int, object> items = null;

			handlers.TryGetValue(collection.NameId, out handler);
			collections.TryGetValue(collection.NameId, out items);

			if (handler != null && items != null)
			{
				for (int index = 0; index < collection.Children3.Count; index++)
				{
					handler((DocumentElement2)collection.Children3[index], index, items);
				}
			}
		}
		/// <summary>
		/// Keys the entry by NumberFormatId, not by position. A missing id attribute leaves the key
		/// at 0, and two entries with the same id make Dictionary.Add throw ArgumentException.
		/// </summary>
		private void ReadNumberFormat(DocumentElement2 element, int index, Dictionary<int, object> items)
		{
			NumberFormat numberFormat = new NumberFormat();
			foreach (KeyValuePair<AttributeDefinition, IAttributeValue> attribute in element.Attributes)
			{
				int localName = attribute.Key.LocalNameHash;
				switch (localName)
				{
					case 2257:
						numberFormat.FormatCode = GetAttributeValue(element, 2257);
						break;
					case 3681:
						numberFormat.NumberFormatId = (int)AttributeHelpers.GetAttributeLength(element, 3681);
						break;
				}
			}

			items.Add(numberFormat.NumberFormatId, numberFormat);
		}

		/// <summary>
		/// Reads a single font element outside any collection by running ReadFontElement into a
		/// one-entry dictionary at key 0 and returning that entry.
		/// </summary>
		public Font ReadFont(DocumentElement2 element)
		{
			Dictionary<int, object> items = new Dictionary<int, object>(1);

			ReadFontElement(element, 0, items);

			return (Font)items[0];
		}
		/// <summary>
		/// Each recognized child sets one Font property; unknown children are skipped, and a
		/// repeated child overwrites the earlier value. Two child codes, 3537 and 4446, both set
		/// Name.
		/// </summary>
		private void ReadFontElement(DocumentElement2 element, int index, Dictionary<int, object> items)
		{
			Font font = new Font();

			foreach (DocumentElement2 item in element.Children3)
			{
				switch (item.NameId)
				{
					case 361: //bold
						font.Bold = ReadBoolean(item);
						break;
					case 819:
						font.ColorIndex = (int)AttributeHelpers.GetAttributeLength(item, 5856);
						break;
					case 940:
						font.Color = ReadColor(item);
						break;
					case 2603:
						font.Italic = ReadBoolean(item);
						break;
					case 3537:
					case 4446:
						font.Name = GetAttributeValue(item, 5856);
						break;
					case 3846:
						font.Underline = ReadBoolean(item);
						break;
					case 4607:
						font.Family = GetTypedAttribute(item, 5856);
						break;
					case 5160:
						font.Strike = ReadBoolean(item);
						break;
					case 5299:
						font.Size = AttributeHelpers.GetAttributeLength(item, 5856);
						break;
					case 5701:
						// When the child has no value attribute, Scheme gets a fixed identifier
						// instead of null.
						font.Scheme = GetTypedAttribute(item, 5856) ?? new IdentifierAttribute(3, "single");
						break;
					case 5901:
						font.VertAlign = GetTypedAttribute(item, 5856);
						break;
				}
			}

			// Keyed by position, so if the same collection element occurs twice under the root,
			// the second pass repeats the keys and Dictionary.Add throws.
			items.Add(index, font);
		}

		/// <summary>
		/// Looks the index up in the packed RGB table below and passes rgb plus 0xFF000000 to
		/// ColorFromArgb; an index not in the table leaves rgb at 0.
		/// </summary>
		public Dalronia.Drawing.Colors.ColorValue ColorFromIndex(int colorIndex)
		{
			uint rgb = 0;
			switch (colorIndex)
			{
				case 0x1:
					rgb = 0xFFFFFFu;
					break;
				case 0x2:
					rgb = 0xFF0000u;
					break;
				case 0x3:
					rgb = 0xFF00u;
					break;
				case 0x4:
					rgb = 0xFFu;
					break;
				case 0x5:
					rgb = 0xFFFF00u;
					break;
				case 0x6:
					rgb = 0xFF00FFu;
					break;
				case 0x7:
					rgb = 0xFFFFu;
					break;

				case 0x8:
					rgb = 0x0;
					break;
				case 0x9:
					rgb = 0xFFFFFFu;
					break;
				case 0xa:
					rgb = 0xFF0000u;
					break;
				case 0xb:
					rgb = 0xFF00u;
					break;
				case 0xc:
					rgb = 0xFFu;
					break;
				case 0xd:
					rgb = 0xFFFF00u;
					break;
				case 0xe:
					rgb = 0xFF00FFu;
					break;
				case 0xf:
					rgb = 0xFFFFu;
					break;

				case 0x10:
					rgb = 0x800000u;
					break;
				case 0x11:
					rgb = 0x8000u;
					break;
				case 0x12:
					rgb = 0x80u;
					break;
				case 0x13:
					rgb = 0x808000u;
					break;
				case 0x14:
					rgb = 0x800080u;
					break;
				case 0x15:
					rgb = 0x008080u;
					break;
				case 0x16:
					rgb = 0xC0C0C0u;
					break;
				case 0x17:
					rgb = 0x808080u;
					break;

				case 0x18:
					rgb = 0x9999FFu;
					break;
				case 0x19:
					rgb = 0x993366u;
					break;
				case 0x1a:
					rgb = 0xFFFFCCu;
					break;
				case 0x1b:
					rgb = 0xCCFFFFu;
					break;
				case 0x1c:
					rgb = 0x660066u;
					break;
				case 0x1d:
					rgb = 0xFF8080u;
					break;
				case 0x1e:
					rgb = 0x0066CCu;
					break;
				case 0x1f:
					rgb = 0xCCCCFFu;
					break;

				case 0x20:
					rgb = 0x000080u;
					break;
				case 0x21:
					rgb = 0xFF00FFu;
					break;
				case 0x22:
					rgb = 0xFFFF00u;
					break;
				case 0x23:
					rgb = 0x00FFFFu;
					break;
				case 0x24:
					rgb = 0x800080u;
					break;
				case 0x25:
					rgb = 0x800000u;
					break;
				case 0x26:
					rgb = 0x008080u;
					break;
				case 0x27:
					rgb = 0xFFu;
					break;

				case 0x28:
					rgb = 0xCCFFu;
					break;
				case 0x29:
					rgb = 0xCCFFFFu;
					break;
				case 0x2a:
					rgb = 0xCCFFCCu;
					break;
				case 0x2b:
					rgb = 0xFFFF99u;
					break;
				case 0x2c:
					rgb = 0x99CCFFu;
					break;
				case 0x2d:
					rgb = 0xFF99CCu;
					break;
				case 0x2e:
					rgb = 0xCC99FFu;
					break;
				case 0x2f:
					rgb = 0xFFCC99u;
					break;

				case 0x30:
					rgb = 0x3366FFu;
					break;
				case 0x31:
					rgb = 0x33CCCCu;
					break;
				case 0x32:
					rgb = 0x99CC00u;
					break;
				case 0x33:
					rgb = 0xFFCC00u;
					break;
				case 0x34:
					rgb = 0xFF9900u;
					break;
				case 0x35:
					rgb = 0xFF6600u;
					break;
				case 0x36:
					rgb = 0x666699u;
					break;
				case 0x37:
					rgb = 0x969696u;
					break;

				case 0x38:
					rgb = 0x003366u;
					break;
				case 0x39:
					rgb = 0x339966u;
					break;

				case 0x3a:
					rgb = 0x003300u;
					break;
				case 0x3b:
					rgb = 0x333300u;
					break;
				case 0x3c:
					rgb = 0x993300u;
					break;
				case 0x3d:
					rgb = 0x993366u;
					break;
				case 0x3e:
					rgb = 0x333399u;
					break;
				case 0x3f:
					rgb = 0x333333u;
					break;
				case 0x40:
					rgb = 0xFF000000u;
					break;
				case 0x41:
					rgb = 0xFFFFFFu;
					break;

			}


			return ColorFromArgb(rgb + 0xFF000000);
		}

		/// <summary>
		/// Keeps the color from the last pattern or gradient child; with neither child, the stored
		/// fill is null.
		/// </summary>
		private void ReadFill(DocumentElement2 element, int index, Dictionary<int, object> items)
		{
			Dalronia.Drawing.Colors.ColorValue fill = null;
			foreach (DocumentElement2 item in element.Children3)
			{
				switch (item.NameId)
				{
					case 3983:
						fill = ReadPatternFill(item);
						break;
					case 2353:
						fill = ReadGradientFill(item);
						break;
				}
			}

			items.Add(index, fill);
		}

		/// <summary>
		/// Parses every child with ReadBorderSpec before checking its code, then assigns the result
		/// to the matching slot; children with other codes are parsed and dropped.
		/// </summary>
		private void ReadBorder(DocumentElement2 element, int index, Dictionary<int, object> items)
		{
			Dalronia.Documents.Theme.BorderSpec borderSpec;
			Border cellBorder = new Border();

			foreach (DocumentElement2 item in element.Children3)
			{
				borderSpec = ReadBorderSpec(item);
				switch (item.NameId)
				{
					case 618:
						cellBorder.Bottom = borderSpec;
						break;
					case 5613:
						cellBorder.Top = borderSpec;
						break;
					case 2990:
						cellBorder.Left = borderSpec;
						break;
					case 4455:
						cellBorder.Right = borderSpec;
						break;
					case 1513:
						cellBorder.Diagonal = borderSpec;
						break;
					case 5907:
						cellBorder.DiagonalUp = borderSpec;
						break;
					case 2540:
						cellBorder.DiagonalDown = borderSpec;
						break;


				}
			}

			items.Add(index, cellBorder);
		}
		/// <summary>
		/// Takes the color from a color child and falls back to a fixed ColorValue, then takes the
		/// style from attribute 5203 and falls back to a fixed identifier. Color and Type are
		/// therefore never null when NormalizeBorderStyle reads Type.Type.
		/// </summary>
		private BorderSpec ReadBorderSpec(DocumentElement2 element)
		{
			Dalronia.Documents.Theme.BorderSpec borderSpec = new Dalronia.Documents.Theme.BorderSpec();
			foreach (DocumentElement2 item in element.Children3)
			{
				switch (item.NameId)
				{
					case 940:
						borderSpec.Color = ReadColor(item);
						break;
				}
			}

			borderSpec.Color = borderSpec.Color ?? new Dalronia.Drawing.Colors.ColorValue(0, Dalronia.Drawing.Colors.SRgbColorSpace.Instance, 1, 1, 1);
			borderSpec.Type = GetTypedAttribute(element, 5203) ?? new IdentifierAttribute(11, "none");

			NormalizeBorderStyle(borderSpec);
			return borderSpec;
		}

		/// <summary>
		/// Sets width 8 first, so every style not listed keeps its type with width 8. Style 4
		/// becomes a double line of width 8, and styles 13, 6 and 12 become single lines of widths
		/// 8, 16 and 24; for example, a spec of type 6 leaves with a single type and width 16.
		/// </summary>
		private void NormalizeBorderStyle(Dalronia.Documents.Theme.BorderSpec borderSpec)
		{
			borderSpec.Width = 8;
			switch (borderSpec.Type.Type)
			{
				case 4:
					borderSpec.Type = new IdentifierAttribute(60, "double");
					borderSpec.Width = 8;
					break;
				case 6:
					borderSpec.Type = new IdentifierAttribute(139, "single");
					borderSpec.Width = 16;
					break;
				case 13:
					borderSpec.Type = new IdentifierAttribute(139, "single");
					borderSpec.Width = 8;
					break;
				case 12:
					borderSpec.Type = new IdentifierAttribute(139, "single");
					borderSpec.Width = 24;
					break;
			}
		}
		/// <summary>
		/// The checks run in a fixed order: attribute 4448 through ColorFromArgb, 2689 through
		/// ColorFromIndex, 5547 through the theme, then 299 through CreateAutoColor. Each later
		/// match replaces the earlier color, so an element with both 4448 and 5547 gets the theme
		/// color. A tint attribute, default 0, is applied last to whatever color was chosen.
		/// </summary>
		private Dalronia.Drawing.Colors.ColorValue ReadColor(DocumentElement2 element)
		{
			Dalronia.Drawing.Colors.ColorValue color = null;

			double tint = 0.0;

			if (element != null && element.Attributes[4448] != null)
			{
				long value = (long)((NumberAttribute)element.Attributes[4448]).Number;
				color = ColorFromArgb(value);
			}

			if (element != null && element.Attributes[2689] != null)
			{
				int value = (int)((NumberAttribute)element.Attributes[2689]).Number;
				color = ColorFromIndex(value);
			}

			if (element != null && element.Attributes[5547] != null)
			{
				int value = (int)((NumberAttribute)element.Attributes[5547]).Number;
				// Throws NullReferenceException if the Stylesheet's Theme is null.
				color = stylesheet.Theme.GetColor(value);
			}

			if (element != null && element.Attributes[299] != null)
			{
				int value = element.Attributes[299].Type;
				color = CreateAutoColor(value);
			}

			if (element != null && element.Attributes[5591] != null)
			{
				tint = ((NumberAttribute)element.Attributes[5591]).Number;
			}

			color = AttributeHelpers.ApplyTint(color, tint);


			return color;
		}

		/// <summary>
		/// Only attribute type 1 gives a color: an sRGB ColorValue built from a new double[3], so
		/// all three components are 0. Any other type yields null, which replaces any color
		/// ReadColor set earlier.
		/// </summary>
		private Dalronia.Drawing.Colors.ColorValue CreateAutoColor(int value)
		{
			if (value == 1)
			{
				return new Dalronia.Drawing.Colors.ColorValue(Dalronia.Drawing.Colors.SRgbColorSpace.Instance, new double[3]);
			}

			return null;
		}

		/// <summary>
		/// Splits the value into four bytes, top byte to r, then g, then b, and the low byte to a,
		/// each divided by 255; for example, 0xFF336699 gives r 1, g 0.2, b 0.4, a 0.6.
		/// </summary>
		private Dalronia.Drawing.Colors.ColorValue ColorFromArgb(long value)
		{
			Dalronia.Drawing.Colors.ColorValue color;

			double r = (value & 0xFF000000) >> 24;
			double g = (value & 0x00FF0000) >> 16;
			double b = (value & 0x0000FF00) >> 8;
			double a = (value & 0xFF);

			r = r / 255;
			g = g / 255;
			b = b / 255;
			a = a / 255;

			color = new Dalronia.Drawing.Colors.ColorValue(r, Dalronia.Drawing.Colors.SRgbColorSpace.Instance, g, b, a);
			return color;
		}

		/// <summary>
		/// A child with no value attribute counts as true, so a bare bold child sets Bold to true;
		/// otherwise the value's Type must be 1.
		/// </summary>
		private bool ReadBoolean(DocumentElement2 element)
		{
			return element.Attributes[5856] == null || element.Attributes[5856].Type == 1;
		}

		/// <summary>
		/// The three cell collections share this handler, so CellStyles, CellFormats and
		/// CellStyleFormats all hold RenderOptions keyed by position. Flags come from
		/// IsExplicitAttribute and numbers from GetAttributeLength cast to int; attributes with
		/// other codes are ignored.
		/// </summary>
		private void ReadCellFormat(DocumentElement2 element, int index, Dictionary<int, object> items)
		{
			RenderOptions options = new RenderOptions();

			foreach (KeyValuePair<AttributeDefinition, IAttributeValue> attribute in element.Attributes)
			{
				int localName = attribute.Key.LocalName.Code;
				switch (localName)
				{
					case 213:
						options.ShowHeaders = IsExplicitAttribute(element, attribute.Key.Hash);
						break;
					case 215:
						options.ShowFooters = IsExplicitAttribute(element, attribute.Key.Hash);
						break;
					case 573:
						options.FirstPage = (int)AttributeHelpers.GetAttributeLength(element, attribute.Key.Hash);
						break;
					case 222:
						options.ShowWatermark = IsExplicitAttribute(element, attribute.Key.Hash);
						break;
					case 2187:
						options.CurrentPage = (int)AttributeHelpers.GetAttributeLength(element, attribute.Key.Hash);
						break;
					case 220:
						options.ShowBorders = IsExplicitAttribute(element, attribute.Key.Hash);
						break;
					case 2039:
						options.LastPage = (int)AttributeHelpers.GetAttributeLength(element, attribute.Key.Hash);
						break;
					case 224:
						options.ShowBackground = IsExplicitAttribute(element, attribute.Key.Hash);
						break;
					case 3681:
						options.PageCount = (int)AttributeHelpers.GetAttributeLength(element, attribute.Key.Hash);
						break;
					case 4042:
						options.Collapsed = IsExplicitAttribute(element, attribute.Key.Hash);
						break;

					case 6065:
						options.ColumnIndex = (int)AttributeHelpers.GetAttributeLength(element, attribute.Key.Hash);
						break;
				}
			}

			// Only a child whose local name hash is 92 is read as alignment; if several appear,
			// the last one becomes Context.
			foreach (DocumentElement2 item in element.Children3)
			{
				if (item.Name.LocalNameHash == 92)
				{
					options.Context = ReadAlignment(item);
				}
			}

			items.Add(index, options);
		}

		/// <summary>
		/// Starts from Alignment2's defaults and overwrites only the attributes found; the two
		/// alignment codes go through ToCellAlign and ToVerticalAlign using the attribute value's
		/// Type.
		/// </summary>
		private Alignment2 ReadAlignment(DocumentElement2 element)
		{
			Alignment2 alignment = new Alignment2();
			foreach (KeyValuePair<AttributeDefinition, IAttributeValue> item in element.Attributes)
			{
				switch (item.Key.LocalName.Code)
				{
					case 2540:
						alignment.Horizontal = ToCellAlign(item.Value.Type);
						break;
					case 2682:
						alignment.Indent = (int)AttributeHelpers.GetAttributeLength(element, item.Key.Hash);
						break;
					case 2843:
						alignment.Hidden = this.IsExplicitAttribute(element, item.Key.Hash);
						break;
					case 4289:
						alignment.TextRotation = (int)AttributeHelpers.GetAttributeLength(element, item.Key.Hash);
						break;
					case 4373:
						alignment.ReadingOrder = (int)AttributeHelpers.GetAttributeLength(element, item.Key.Hash);
						break;
					case 4876:
						alignment.WrapText = this.IsExplicitAttribute(element, item.Key.Hash);
						break;
					case 5520:
						alignment.RelativeIndent = (int)AttributeHelpers.GetAttributeLength(element, item.Key.Hash);
						break;
					case 5907:
						alignment.Vertical = ToVerticalAlign(item.Value.Type);
						break;
					case 6042:
						alignment.ShrinkToFit = this.IsExplicitAttribute(element, item.Key.Hash);
						break;
				}
			}

			return alignment;
		}

		/// <summary>
		/// Types 2 and 3 both map to Both; any other unlisted type becomes the enum value -1, which
		/// is not one of the named members returned here.
		/// </summary>
		private Dalronia.Documents.Theme.VerticalAlign ToVerticalAlign(int type)
		{
			switch (type)
			{
				case 5:
					return Dalronia.Documents.Theme.VerticalAlign.Bottom;
				case 4:
					return Dalronia.Documents.Theme.VerticalAlign.Top;
				case 1:
					return Dalronia.Documents.Theme.VerticalAlign.Center;
				case 2:
					return Dalronia.Documents.Theme.VerticalAlign.Both;
				case 3:
					return Dalronia.Documents.Theme.VerticalAlign.Both;
				default:
					return (Dalronia.Documents.Theme.VerticalAlign)(-1);
			}
		}

		/// <summary>
		/// Pairs of types share a result: 1 and 8 give Center, 2 and 3 give Both, 5 and 6 give
		/// Left. Type 7 gives Right, and anything else gives the cast value -1.
		/// </summary>
		private Dalronia.Documents.Theme.CellAlign ToCellAlign(int type)
		{
			switch (type)
			{
				case 1:
				case 8:
					return Dalronia.Documents.Theme.CellAlign.Center;
				case 2:
					return Dalronia.Documents.Theme.CellAlign.Both;
				case 3:
					return Dalronia.Documents.Theme.CellAlign.Both;
				case 5:
				case 6:
					return Dalronia.Documents.Theme.CellAlign.Left;
				case 7:
					return Dalronia.Documents.Theme.CellAlign.Right;
				default:
					return ((Dalronia.Documents.Theme.CellAlign)(-1));
			}
		}
		/// <summary>
		/// Adds no entries, so Protections stays empty after Load.
		/// </summary>
		private void ReadProtection(DocumentElement2 element, int index, Dictionary<int, object> items)
		{
		}

		/// <summary>
		/// Adds no entries, so DifferentialFormats stays empty after Load.
		/// </summary>
		private void ReadDifferentialFormat(DocumentElement2 element, int index, Dictionary<int, object> items)
		{
		}
		/// <summary>
		/// Adds no entries, so Colors stays empty after Load.
		/// </summary>
		private void ReadColors(DocumentElement2 element, int index, Dictionary<int, object> items)
		{

		}

		/// <summary>
		/// Returns null for every gradient, so a gradient fill is stored as null.
		/// </summary>
		private Dalronia.Drawing.Colors.ColorValue ReadGradientFill(DocumentElement2 element)
		{
			return null;
		}

		/// <summary>
		/// Returns the color of the child selected by path 184551377 only when the pattern
		/// attribute's Type is 0x12; any other pattern, or a missing pattern attribute, gives null.
		/// </summary>
		private Dalronia.Drawing.Colors.ColorValue ReadPatternFill(DocumentElement2 element)
		{
			ReadColor(element.SelectSingleNode(new int[] { 184549822 }));
			Dalronia.Drawing.Colors.ColorValue foreground = ReadColor(element.SelectSingleNode(new int[] { 184551377 }));

			if (element.Attributes[3985] != null)
			{
				int type = element.Attributes[3985].Type;
				switch (type)
				{
					case 0x12: //solid
						return foreground;
				}
			}

			return null;
		}


		

		/// <summary>
		/// Assigns the target before RegisterHandlers so the registered dictionaries are the
		/// target's own. RegisterHandlers uses Dictionary.Add, so a second Load on the same reader
		/// throws ArgumentException; use a new reader for each stylesheet.
		/// </summary>
		public void Load(DocumentElement2 root, Stylesheet target)
		{
			this.stylesheet = target;
			
			RegisterHandlers();

			// Only the root's direct children are treated as collections, and each is read in
			// document order.
			foreach (DocumentElement2 collection in root.Children3)
			{
				ReadCollection(collection);
			}
		}

		/// <summary>
		/// Each NameId gets a handler and its target dictionary under the same key; the three cell
		/// collections 771, 772 and 775 share ReadCellFormat but fill different dictionaries.
		/// </summary>
		private void RegisterHandlers()
		{
			handlers.Add(594, ReadBorder);
			handlers.Add(771, ReadCellFormat);
			handlers.Add(772, ReadCellFormat);
			handlers.Add(775, ReadCellFormat);
			handlers.Add(956, ReadColors);
			handlers.Add(1731, ReadProtection);
			handlers.Add(2053, ReadFill);
			handlers.Add(2198, ReadFontElement);
			handlers.Add(3682, ReadNumberFormat);
			handlers.Add(5368, ReadDifferentialFormat);

			collections.Add(594, stylesheet.Borders);
			collections.Add(771, stylesheet.CellStyles);
			collections.Add(772, stylesheet.CellFormats);
			collections.Add(775, stylesheet.CellStyleFormats);
			collections.Add(956, stylesheet.Colors);
			collections.Add(1731, stylesheet.Protections);
			collections.Add(2053, stylesheet.Fills);
			collections.Add(2198, stylesheet.Fonts);
			collections.Add(3682, stylesheet.NumberFormats);
			collections.Add(5368, stylesheet.DifferentialFormats);
		}
	}
}
