/*
 * Computes where one inline box sits vertically against its parent during line layout. CreateBase
 * sets up the box from the element's dominant-baseline, alignment-baseline and baseline-shift
 * values: it picks the box's font metrics, its alignment line and its starting Offset. CreateTight
 * and CreateLoose then swap in metrics taken from the area. ApplyOffsetAttribute can move Offset
 * further. A parent gathers its children into running maxima through IncludeChild, ExpandBounds
 * and IncludeExtent. UpdateMaxExtents then folds the top- and bottom-aligned children into those
 * maxima, and AdjustOffset places such children from the parent's final values.
 */
using Dalronia.Fonts;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Layout;
using Dalronia.Formatting.Layout.Nodes;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;
using Dalronia.Text;

namespace Dalronia.Formatting
{
	internal class InlineBox
	{
		/// <summary>
		/// Scaled metrics this box measures its lines against; where nothing changes, CreateBase
		/// reuses the parent's instance.
		/// </summary>
		public ScaledFontMetrics Style;
		/// <summary>
		/// Line the box is aligned on. Ascending and Descending mark boxes placed against the
		/// parent's top or bottom rather than on a line, and IncludeChild and AdjustOffset treat
		/// them separately.
		/// </summary>
		public GlyphKind Alignment;

		public double Descent;
		public double Ascent;
		public double BaseOffset;
		/// <summary>
		/// A parent reads Offset in IncludeChild and BaseOffset in ExpandBounds. AdjustOffset moves
		/// both by the same amount.
		/// </summary>
		public double Offset;

		public OverflowKind Mode;
		public BreakKind Frame;
		public AlignKind Container;
		public FuzzyValue.Scalar Source;

		/// <summary>
		/// Negative infinity means nothing has been included yet, so the first Math.Max takes the
		/// child's value. UpdateMaxExtents tests MaxAbove and MaxBelow for it.
		/// </summary>
		public double MaxAscent = double.NegativeInfinity;
		public double MaxAbove = double.NegativeInfinity;
		public double MaxDescent = double.NegativeInfinity;
		public double MaxBelow = double.NegativeInfinity;
		public double Top = double.NegativeInfinity;
		public double Bottom = double.NegativeInfinity;

		public void Initialize(Dalronia.Fonts.Font font, WritingOrientation orientation, CharWidthTable table, double size)
		{
			// The metrics kind comes from the font's character map for this script table and
			// writing direction, and it also becomes the box's alignment.
			this.Style = new ScaledFontMetrics(font.CharMap.GetAlignment(table, orientation.IsVertical), size, orientation, font);
			this.Alignment = Style.Kind;

			// Font units are scaled to the size, and Descent is negated. For example, with
			// UnitsPerEm 1000 at size 12, an Ascent of 800 gives 9.6 and a Descent of -200 gives
			// 2.4.
			this.Descent = -font.Descent * size / font.UnitsPerEm;
			this.Ascent = font.Ascent * size / font.UnitsPerEm;
		}

		/// <summary>
		/// Makes the ascent and descent tall enough for top- or bottom-aligned children, which
		/// IncludeChild kept out of MaxAscent and MaxDescent. With MaxAscent 10, MaxDescent 3 and a
		/// top-aligned child reaching 14, MaxDescent becomes max(3, 14 - 10) = 4. Bottom-aligned
		/// children raise MaxAscent only when no top-aligned child was added.
		/// </summary>
		public void UpdateMaxExtents()
		{
			if (!double.IsNegativeInfinity(MaxAbove))
			{
				MaxDescent = System.Math.Max(MaxDescent, System.Math.Max(MaxAbove, MaxBelow) - MaxAscent);
			}
			else if (!double.IsNegativeInfinity(MaxBelow))
			{
				MaxAscent = System.Math.Max(MaxAscent, MaxBelow - MaxDescent);
			}
		}

		/// <summary>
		/// A null child counts as having no base offset. In the Disregard mode child shifts are ignored
		/// and extents are taken as given.
		/// </summary>
		public void ExpandBounds(InlineBox childBBox, double ascentOffset, double descentOffset)
		{
			double mb = 0;
			if (childBBox != null)
			{
				mb = childBBox.BaseOffset;
			}

			if (Mode == OverflowKind.Disregard)
			{
				mb = 0;
			}

			// The child's extents are shifted by its BaseOffset: ascent 8, descent 2 and
			// BaseOffset 3 give candidates 11 for Top and -1 for Bottom.
			Top = System.Math.Max(Top, ascentOffset + mb);
			Bottom = System.Math.Max(Bottom, descentOffset - mb);
		}

		public void IncludeChild(InlineBox childBBox, double ascentOffset, double descentOffset)
		{
			// Unlike ExpandBounds, this dereferences the child, so it must not be null.
			double mb = childBBox.Offset;
			if (Mode == OverflowKind.Disregard)
			{
				mb = 0;
			}

			switch (childBBox.Alignment)
			{
				// Bottom-aligned children record only how far they reach below, and top-aligned
				// ones only how far above; UpdateMaxExtents folds both in later.
				case GlyphKind.Descending:
					MaxBelow = System.Math.Max(MaxBelow, descentOffset - mb);
					break;
				case GlyphKind.Ascending:
					MaxAbove = System.Math.Max(MaxAbove, ascentOffset + mb);
					break;
				default:
					MaxAscent = System.Math.Max(MaxAscent, ascentOffset + mb);
					MaxDescent = System.Math.Max(MaxDescent, descentOffset - mb);
					break;
			}
		}

		public virtual void IncludeExtent(double ascentOffset, double descentOffset)
		{
			MaxAscent = System.Math.Max(MaxAscent, ascentOffset);
			MaxDescent = System.Math.Max(MaxDescent, descentOffset);
		}

		/// <summary>
		/// Reads the parent's maxima, so the parent must have finished collecting its children
		/// first; a maximum still at negative infinity would make the offset infinite. For example,
		/// an Ascending box at 0 under a parent with MaxAscent 12 ends at 12. Other alignments are
		/// left unchanged.
		/// </summary>
		public void AdjustOffset(InlineBox parent)
		{
			switch (Alignment)
			{
				case GlyphKind.Descending:
					Offset -= parent.MaxDescent;
					BaseOffset -= parent.MaxDescent;
					break;
				case GlyphKind.Ascending:
					Offset += parent.MaxAscent;
					BaseOffset += parent.MaxAscent;
					break;
			}
		}

		public static InlineBox CreateTight(Area area, InlineBox parent, PropertyTable properties, TextData text)
		{
			InlineBox bbox = CreateBase(area, parent, properties, text);
			// Offset and Alignment were already derived from the parent's metrics. Only the box's
			// own metrics are replaced, and they keep the same kind.
			bbox.Style = new ScaledFontMetrics.AlternateFontMetrics(area, bbox.Style.Kind);
			return bbox;
		}

		public static InlineBox CreateLoose(Area area, InlineBox parent, PropertyTable properties, TextData text)
		{
			InlineBox bbox = CreateBase(area, parent, properties, text);
			bbox.Style = new ScaledFontMetrics.ShiftedFontMetrics(area, bbox.Style.Kind);
			return bbox;
		}

		/// <summary>
		/// Adds the element's alignment-adjust value to Offset. Calls accumulate, and codes not
		/// listed leave Offset unchanged.
		/// </summary>
		public static void ApplyOffsetAttribute(FormattingNode node, ContentElement en, InlineBox box, InlineBox parent, double top, double bottom, double shift, bool flag, PropertyTable properties)
		{
			IAttributeValue adjust = en[properties.AlignmentAdjust];
			switch (adjust.Type)
			{
				case 1:
				case 2:
					// For code 2 a non-NaN shift wins. Otherwise codes 1 and 2 follow the box's
					// own alignment: top for Ascending, bottom for Descending, and the box's
					// metric for its line in every other case.
					if (adjust.Type == 2 && !double.IsNaN(shift))
					{
						box.Offset -= shift;
						break;
					}
					switch (box.Alignment)
					{
						case GlyphKind.Ascending:
							box.Offset -= top;
							break;
						case GlyphKind.Descending:
							box.Offset += bottom;
							break;
						default:
							box.Offset -= box.Style[box.Alignment];
							break;
					}
					break;
				// The remaining codes use top, bottom or one fixed line whatever the box's
				// alignment is. Several codes share a line: 8, 9 and 16 all use DescendLine.
				case 3:
				case 13:
					box.Offset -= top;
					break;
				case 4:
				case 15:
					box.Offset -= box.Style[GlyphKind.AscendLine];
					break;
				case 5:
					box.Offset -= box.Style[GlyphKind.CapHeightLine];
					break;
				case 6:
					box.Offset -= box.Style[GlyphKind.MiddleLine];
					break;
				case 7:
				case 14:
					box.Offset += bottom;
					break;
				case 8:
				case 16:
					box.Offset -= box.Style[GlyphKind.DescendLine];
					break;
				case 9:
					box.Offset -= box.Style[GlyphKind.DescendLine];
					break;
				case 10:
					box.Offset -= box.Style[GlyphKind.BaseLine];
					break;
				case 11:
					box.Offset -= box.Style[GlyphKind.AscendLine];
					break;
				case 12:
					box.Offset -= box.Style[GlyphKind.StrikeoutLine];
					break;
				case -1:
					// Percentages resolve against LineHeight; a NaN result leaves the offset unchanged.
					double length = ((LengthAttribute)adjust).GetLength(AttributeKind.Percent, node, BorderFlags.LineHeight);
					if (!double.IsNaN(length))
					{
						box.Offset += length;
					}
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// The parent must be non-null and carry metrics and a Source. Offset starts as the
		/// baseline shift at the element's font size, with the parent's Source.Data.Mid as the
		/// fallback height.
		/// </summary>
		public static InlineBox CreateBase(Area area, InlineBox parent, PropertyTable properties, TextData text)
		{
			ContentElement en = area.Content;
			InlineBox bbox = new InlineBox();
			bbox.Source = parent.Source;
			WritingOrientation orientation = WritingOrientation.Create(0, area.Edges.Mode);
			bbox.Offset = GetBaselineShift(en, orientation, parent.Source.Data.Mid, en.FontSize, properties, text);
			GlyphKind kind = parent.Style.Kind;

			// Picks the box's metrics. Code 2 derives the kind from the element's font and script,
			// and keeps the parent's kind when there is no font or the script is Zzzz. Code 13
			// uses the parent's kind.
			switch (en[properties.DominantBaseline].Type)
			{
				case 1:
					// Code 1 rescales only when the box is shifted and the size differs; an
					// unshifted box keeps the parent's metrics even at another size.
					if (bbox.Offset != 0 && en.FontSize != parent.Style.Scale)
					{
						bbox.Style = new ScaledFontMetrics(parent.Style, en.FontSize);
					}
					else
					{
						bbox.Style = parent.Style;
					}
					break;
				case 2:
					Dalronia.Fonts.Font cFont = en.GetFont(text);
					CharWidthTable lang = en.FontInfo.Script;
					if (cFont != null && lang != CharWidthTable.Zzzz)
					{
						kind = cFont.CharMap.GetAlignment(lang, orientation.IsVertical);
					}
					bbox.Style = SelectMetrics(en, parent, kind, cFont, orientation);
					break;
				case 3:
					bbox.Style = parent.Style;
					// Code 3 recomputes the shift at the parent's scale instead of the element's
					// font size.
					bbox.Offset = GetBaselineShift(en, orientation, parent.Source.Data.Mid, parent.Style.Scale, properties, text);
					break;
				case 4:
					bbox.Style = en.FontSize != parent.Style.Scale ? new ScaledFontMetrics(parent.Style, en.FontSize) : parent.Style;
					break;
				case 5:
					bbox.Style = SelectMetrics(en, parent, GlyphKind.DescendLine, en.GetFont(text), orientation);
					break;
				case 6:
					bbox.Style = SelectMetrics(en, parent, GlyphKind.BaseLine, en.GetFont(text), orientation);
					break;
				case 7:
					bbox.Style = SelectMetrics(en, parent, GlyphKind.AscendLine, en.GetFont(text), orientation);
					break;
				case 8:
					bbox.Style = SelectMetrics(en, parent, GlyphKind.StrikeoutLine, en.GetFont(text), orientation);
					break;
				case 9:
					bbox.Style = SelectMetrics(en, parent, GlyphKind.CapHeightLine, en.GetFont(text), orientation);
					break;
				case 10:
					bbox.Style = SelectMetrics(en, parent, GlyphKind.MiddleLine, en.GetFont(text), orientation);
					break;
				case 11:
					bbox.Style = SelectMetrics(en, parent, GlyphKind.DescendLine, en.GetFont(text), orientation);
					break;
				case 12:
					bbox.Style = SelectMetrics(en, parent, GlyphKind.AscendLine, en.GetFont(text), orientation);
					break;
				case 13:
					bbox.Style = SelectMetrics(en, parent, kind, en.GetFont(text), orientation);
					break;
				default:
					bbox.Style = parent.Style;
					break;
			}

			// Picks the alignment line and adds the parent's position of that line to Offset. For
			// example, with no baseline shift and a parent CapHeightLine value of 7.2, code 5
			// gives 7.2. Ascending and Descending add nothing here, because AdjustOffset places
			// them later.
			switch (en[properties.AlignmentBaseline].Type)
			{
				case 1:
					Dalronia.Fonts.Font font = en.GetFont(text);
					if (en.FontInfo.Script == CharWidthTable.Zzzz || font == null)
					{
						bbox.Alignment = parent.Style.Kind;
						break;
					}
					bbox.Alignment = font.CharMap.GetAlignment(en.FontInfo.Script, orientation.IsVertical);
					bbox.Offset += parent.Style[bbox.Alignment];
					break;
				case 2:
					bbox.Alignment = parent.Style.Kind;
					break;
				case 3:
				case 13:
					bbox.Alignment = GlyphKind.Ascending;
					break;
				case 4:
				case 15:
					bbox.Alignment = GlyphKind.AscendLine;
					bbox.Offset += parent.Style[GlyphKind.AscendLine];
					break;
				case 5:
					bbox.Alignment = GlyphKind.CapHeightLine;
					bbox.Offset += parent.Style[GlyphKind.CapHeightLine];
					break;
				case 6:
					bbox.Alignment = GlyphKind.MiddleLine;
					bbox.Offset += parent.Style[GlyphKind.MiddleLine];
					break;
				case 7:
				case 14:
					bbox.Alignment = GlyphKind.Descending;
					break;
				case 8:
				case 16:
					bbox.Alignment = GlyphKind.DescendLine;
					bbox.Offset += parent.Style[GlyphKind.DescendLine];
					break;
				case 9:
					bbox.Alignment = GlyphKind.DescendLine;
					bbox.Offset += parent.Style[GlyphKind.DescendLine];
					break;
				case 10:
					bbox.Alignment = GlyphKind.BaseLine;
					bbox.Offset += parent.Style[GlyphKind.BaseLine];
					break;
				case 11:
					bbox.Alignment = GlyphKind.AscendLine;
					bbox.Offset += parent.Style[GlyphKind.AscendLine];
					break;
				case 12:
					bbox.Alignment = GlyphKind.StrikeoutLine;
					bbox.Offset += parent.Style[GlyphKind.StrikeoutLine];
					break;
				default:
					bbox.Alignment = parent.Style.Kind;
					break;
			}
			return bbox;
		}

		/// <summary>
		/// Returns the parent's instance only when the kind, font, size and vertical flag all
		/// match. The font test is by reference, so an equal but distinct font object still yields
		/// new metrics. A null font falls back to the parent's font.
		/// </summary>
		private static ScaledFontMetrics SelectMetrics(ContentElement en, InlineBox parent, GlyphKind kind, Dalronia.Fonts.Font cFont, WritingOrientation orientation)
		{
			if (kind == parent.Style.Kind)
			{
				if (cFont == null || object.ReferenceEquals(cFont, parent.Style.Font))
				{
					if (en.FontSize == parent.Style.Scale && orientation.IsVertical == parent.Style.Orientation.IsVertical)
					{
						return parent.Style;
					}
				}
			}
			return new ScaledFontMetrics(kind, en.FontSize, orientation, cFont ?? parent.Style.Font);
		}

		/// <summary>
		/// Returns 0 for a null element or code 1. Codes 2 and 3 scale the font's superscript or
		/// subscript offset: at size 10 with UnitsPerEm 1000, an offset of 350 gives -3.5 for code
		/// 2 and 3.5 for code 3. Without a font they use -0.3 and 0.7 times defaultHeight. Any
		/// other value is read as a length, with percentages of defaultHeight, and NaN becomes 0.
		/// </summary>
		private static double GetBaselineShift(ContentElement en, WritingOrientation orientation, double defaultHeight, double fontSize, PropertyTable properties, TextData text)
		{
			if (en == null)
			{
				return 0;
			}
			IAttributeValue shift = properties.BaselineShift.GetAttribute((IXmlNode)en);
			switch (shift.Type)
			{
				case 1:
					return 0;
				case 2:
				{
					Dalronia.Fonts.Font font = en.GetFont(text);
					return font != null ? -fontSize / font.UnitsPerEm * font.Metrics.SuperscriptOffset : -defaultHeight * 0.3;
				}
				case 3:
				{
					Dalronia.Fonts.Font font = en.GetFont(text);
					return font != null ? fontSize / font.UnitsPerEm * font.Metrics.SubscriptOffset : defaultHeight * 0.7;
				}
				default:
					double d = ((LengthAttribute)shift).GetLength(AttributeKind.Percent, null, defaultHeight);
					if (!double.IsNaN(d))
						return d;
					return 0;
			}
		}
	}
}
