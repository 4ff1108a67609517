/*
 * Turns appended UTF-16 text and per-run styles into a TextData layout. AppendText decodes code
 * points into three parallel lists: character entries, their styles and cursor slots. These lists
 * must stay index-aligned, because every pass reads categories[i] and nodes[i] for entry i.
 * BuildLayout then runs fixed passes over the entries: whitespace and linefeed handling, case
 * mapping, font resolution and Unicode break analysis, followed by run-length tables for sizes,
 * kerning and other per-run values. Cursors handed out by CacheNode or LastNode before BuildLayout
 * are placeholders, which BuildLayout fills in by walking the finished layout.
 */
using System;
using System.Collections.Generic;
using Dalronia.Collections;
namespace Dalronia.Text
{
	internal class TextShaper
	{
		private const char HighSurrogateStart = '\ud800';

		private const char LowSurrogateStart = '\udc00';

		private const char LowSurrogateEnd = '\udfff';

		/// <summary>
		/// Subtracting this from (high &lt;&lt; 10) + low gives the supplementary code point,
		/// because it folds both surrogate bases and the 0x10000 offset into one constant.
		/// </summary>
		private const int SurrogateOffset = 56613888;

		/// <summary>
		/// Cursor for the position before the first entry, keyed by index -2. It is created on
		/// demand and shared by LastNode and CacheNode.
		/// </summary>
		private TextCursor headNode;

		public TextData Layout;

		private ChainedDictionary<int, Unicode.BreakMode> exceptions;

		private TextStyle lastStyle;

		/// <summary>
		/// Entries, categories and nodes grow together in AddCharacter, so one index addresses a
		/// character, its style and its cached cursor.
		/// </summary>
		protected SlotCollection<TextData.CharEntry> entries = new SlotCollection<TextData.CharEntry>();

		protected List<TextStyle> categories = new List<TextStyle>();

		/// <summary>
		/// One slot per entry, null until a caller asks for a cursor at that index.
		/// </summary>
		private readonly List<TextCursor> nodes = new List<TextCursor>();

		/// <summary>
		/// Returns the cursor at the most recently added entry, or the head cursor when nothing has
		/// been added, creating the placeholder if needed. It only gets a real position once
		/// BuildLayout runs.
		/// </summary>
		public TextCursor LastNode
		{
			get
			{
				if (nodes.Count == 0)
				{
					if (headNode == null)
					{
						headNode = new TextCursor(-2, null);
					}
					return headNode;
				}
				if (nodes[nodes.Count - 1] == null)
				{
					nodes[nodes.Count - 1] = new TextCursor(nodes.Count - 1, null);
				}
				return nodes[nodes.Count - 1];
			}
		}

		public TextShaper()
		{
			entries = new SlotCollection<TextData.CharEntry>();
			Layout = new TextData(entries);
		}

		/// <summary>
		/// Keeps the first cursor cached for a navigator's index and returns it on later calls with
		/// the same index, so every holder shares one object that BuildLayout repositions. Index -2
		/// selects the head position.
		/// </summary>
		public TextCursor CacheNode(TextNavigator navigator)
		{
			if (navigator.Index == -2)
			{
				if (headNode == null)
				{
					headNode = navigator.Clone();
				}
				return headNode;
			}
			if (nodes[navigator.Index] == null)
			{
				nodes[navigator.Index] = navigator.Clone();
			}
			return nodes[navigator.Index];
		}

		/// <summary>
		/// A soft hyphen (173) is not stored as a character. It only flags the preceding entry, and
		/// it is dropped when nothing precedes it. Every other code point adds one slot to each of
		/// the three parallel lists.
		/// </summary>
		private void AddCharacter(int codePoint, TextStyle style)
		{
			TextData.CharEntry item = new TextData.CharEntry(codePoint);
			int character = codePoint;
			if (character == 173)
			{
				if (entries.Count > 0)
				{
					entries.Items[entries.LastIndex()].Flags |= TextFlags.SoftHyphen;
				}
			}
			else
			{
				entries.Add(item);
				categories.Add(style);
				nodes.Add(null);
			}
		}

		/// <summary>
		/// Two passes delete whitespace next to line-breakable characters, as the style's treatment
		/// asks. The forward pass handles whitespace after a break and the backward pass handles
		/// whitespace before one. Deleted entries do not update afterBreak, so in "\n   x" all
		/// three spaces after the linefeed are deleted, not just the first.
		/// </summary>
		private void ApplyWhitespaceTreatment()
		{
			bool afterBreak = false;
			for (int i = 0; i < entries.Count; i++)
			{
				if (entries.Items[i].IsDeleted)
				{
					continue;
				}
				int codePoint = entries.Items[i].CodePoint;
				BreakClass justification = categories[i].Justification;
				BreakClass treatment = justification;
				switch (treatment)
				{
				// Preserved whitespace keeps its place, but a tab becomes a plain space.
				case BreakClass.Preserve:
					if (codePoint == 9)
					{
						entries.Items[i].CodePoint = 32;
					}
					break;
				case BreakClass.Ignore:
					if (CharInfo.IsWhiteSpace(codePoint))
					{
						entries.Items[i].IsDeleted = true;
					}
					break;
				case BreakClass.IgnoreIfAfterLinefeed:
				case BreakClass.IgnoreIfSurroundingLinefeed:
					if (afterBreak && CharInfo.IsWhiteSpace(codePoint))
					{
						entries.Items[i].IsDeleted = true;
					}
					break;
				}
				if (!entries.Items[i].IsDeleted)
				{
					afterBreak = CharInfo.IsLineBreakable(codePoint);
				}
			}
			afterBreak = false;
			// Walking backwards makes afterBreak mean that the next kept character is
			// line-breakable.
			for (int index = entries.Count - 1; index >= 0; index--)
			{
				if (entries.Items[index].IsDeleted)
				{
					continue;
				}
				BreakClass treatment = categories[index].Justification;
				switch (treatment)
				{
				case BreakClass.IgnoreIfBeforeLinefeed:
				case BreakClass.IgnoreIfSurroundingLinefeed:
					if (afterBreak && CharInfo.IsWhiteSpace(entries.Items[index].CodePoint))
					{
						entries.Items[index].IsDeleted = true;
					}
					break;
				}
				if (!entries.Items[index].IsDeleted)
				{
					afterBreak = CharInfo.IsLineBreakable(entries.Items[index].CodePoint);
				}
			}
		}

		/// <summary>
		/// Acts only on kept line-breakable characters. Preserve marks them skipped instead of
		/// deleting them, and the other treatments either delete them or rewrite them as a space or
		/// a zero-width space.
		/// </summary>
		private void ApplyLinefeedTreatment()
		{
			for (int i = 0; i < entries.Count; i++)
			{
				if (entries.Items[i].IsDeleted || !CharInfo.IsLineBreakable(entries.Items[i].CodePoint))
				{
					continue;
				}
				ScriptClass treatment = categories[i].Spacing;
				switch (treatment)
				{
				case ScriptClass.Ignore:
					entries.Items[i].IsDeleted = true;
					break;
				case ScriptClass.Preserve:
					entries.Items[i].IsSkipped = true;
					break;
				case ScriptClass.TreatAsSpace:
					entries.Items[i].CodePoint = 32;
					break;
				case ScriptClass.TreatAsZeroWidthSpace:
					entries.Items[i].CodePoint = 8203;
					break;
				}
			}
		}

		/// <summary>
		/// Keeps the first whitespace of a run and deletes later ones whose style collapses.
		/// Deleted entries are passed over without resetting afterSpace, so whitespace removed by
		/// earlier passes does not split a run. The flag is set even by a space whose own style
		/// does not collapse.
		/// </summary>
		private void CollapseWhitespace()
		{
			int i = 0;
			bool afterSpace = false;
			for (; i < entries.Count; i++)
			{
				bool collapse = categories[i].IsSpaced;
				if (entries.Items[i].IsDeleted)
				{
					continue;
				}
				if (CharInfo.IsWhiteSpace(entries.Items[i].CodePoint))
				{
					if (afterSpace && collapse)
					{
						entries.Items[i].IsDeleted = true;
					}
					afterSpace = true;
				}
				else
				{
					afterSpace = false;
				}
			}
		}

		/// <summary>
		/// For small-caps styles, characters that have an uppercase mapping but no lowercase one
		/// are raised to uppercase and flagged, so that ComputeSizes can shrink them.
		/// </summary>
		private void ApplySmallCaps()
		{
			for (int i = 0; i < entries.Count; i++)
			{
				if ((entries.Items[i].Flags & (TextFlags.Skipped | TextFlags.Deleted)) == 0 && categories[i].FontDescriptor.Stretch2 == Dalronia.Fonts.Hinting.SmallCaps)
				{
					CharInfo category = entries.Items[i].Category;
					if (category.LowerCaseDelta == 0 && category.UpperCaseDelta != 0)
					{
						entries.Items[i].CodePoint += category.UpperCaseDelta;
						entries.Items[i].Flags |= TextFlags.SmallCaps;
					}
				}
			}
		}

		/// <summary>
		/// Each Init method seeds its collection with one default run and marks the first entry as
		/// the start of that run. BuildLayout guarantees that at least one entry exists.
		/// </summary>
		private void InitAdvances()
		{
			Layout.Advances = new SlotCollection<double>();
			Layout.Advances.Add(0.0);
			Layout.Entries.Items[Layout.Entries.FirstIndex()].Growth |= 16;
		}

		private void InitSpacings()
		{
			Layout.Spacings = new SlotCollection<double>();
			Layout.Spacings.Add(0.0);
			Layout.Entries.Items[Layout.Entries.FirstIndex()].Growth |= 32;
		}

		private void InitPositions()
		{
			Layout.Positions = new SlotCollection<double>();
			Layout.Positions.Add(1.0);
			Layout.Entries.Items[Layout.Entries.FirstIndex()].Growth |= 128;
		}

		private void InitSpaces()
		{
			Layout.Spaces = new SlotCollection<double>();
			Layout.Spaces.Add(0.0);
			Layout.Entries.Items[Layout.Entries.FirstIndex()].Growth |= 8;
		}

		private void InitStyles()
		{
			Layout.Styles = new SlotCollection<WritingOrientation>();
			Layout.Styles.Add(WritingOrientation.Default);
			Layout.Entries.Items[Layout.Entries.FirstIndex()].Growth |= 64;
		}

		/// <summary>
		/// Builds a run-length list of sizes. A value is appended, and entry i marked as a run
		/// start, only when it differs from the previous run. Skipped or deleted entries reuse the
		/// last computed size, so they never break a run. The initial 10.0 is only used when the
		/// first entry is skipped or deleted.
		/// </summary>
		private void ComputeSizes()
		{
			SlotCollection<double> sizes = (Layout.Sizes = new SlotCollection<double>());
			double size = 10.0;
			for (int i = 0; i < entries.Count; i++)
			{
				if ((entries.Items[i].Flags & (TextFlags.Skipped | TextFlags.Deleted)) == 0)
				{
					size = categories[i].FontSize;
					Dalronia.Fonts.Font font = entries.Items[i].Font.Font;
					if ((entries.Items[i].Flags & TextFlags.SmallCaps) != 0)
					{
						// Small caps shrink by ReduceFontSize, but never below 6 and never above
						// the original size: 12 becomes 10, 7 becomes 6, and 5 stays 5.
						size = Math.Min(Math.Max(ReduceFontSize(size), 6.0), size);
					}
					if (categories[i].LineHeight > 0.0)
					{
						// A positive LineHeight scales the size by the font's em-to-x-height
						// ratio.
						size *= categories[i].LineHeight * (double)font.UnitsPerEm / font.XHeight;
					}
					switch (categories[i].FontDescriptor.Kind)
					{
					case Dalronia.Fonts.Smoothing.Superscript:
						size *= (double)font.Metrics.SuperscriptScale * 1.0 / (double)font.UnitsPerEm;
						break;
					case Dalronia.Fonts.Smoothing.Subscript:
						size *= (double)font.Metrics.SubscriptScale * 1.0 / (double)font.UnitsPerEm;
						break;
					}
				}
				if (sizes.Count == 0 || sizes[sizes.LastIndex()] != size)
				{
					sizes.Add(size);
					entries.Items[i].Growth |= 2;
				}
			}
		}

		/// <summary>
		/// Overridable step used for small-caps sizing. The caller still clamps the result.
		/// </summary>
		protected virtual double ReduceFontSize(double size)
		{
			return size - 2.0;
		}

		private void AdjustGlyphs()
		{
		}

		/// <summary>
		/// Stores kerning as runs keyed by the first character of each pair. A value is read from
		/// the font only when both characters use the same non-null font object and the first one's
		/// style has UsesDefaultLineHeight. It is recorded only when it differs from the current
		/// run, and leaving a kerned stretch appends a 0 run. Skipped and deleted entries are
		/// ignored, so pairs form across them.
		/// </summary>
		private void ComputeKernings()
		{
			SlotCollection<double> kernings = (Layout.Kernings = new SlotCollection<double>());
			kernings.Add(0.0);
			entries.Items[entries.FirstIndex()].Growth |= 4;
			int index = -2;
			int previousIndex = -2;
			double currentKerning = 0.0;
			TextData.CharEntry previous = default(TextData.CharEntry);
			while ((index = entries.StepForward(index)) != -1)
			{
				TextData.CharEntry current = entries.Items[index];
				if ((current.Flags & (TextFlags.Skipped | TextFlags.Deleted)) != 0)
				{
					continue;
				}
				if (previousIndex != -2)
				{
					double kerning;
					if (ReferenceEquals(current.Font.Font, previous.Font.Font) && current.Font.Font != null && categories[previousIndex].UsesDefaultLineHeight)
					{
						Dalronia.Fonts.Font font = previous.Font.Font;
						kerning = (double)font.Outlines.GetCodeGlyph(previous.Font.glyphIndex, current.Font.glyphIndex) / (double)font.UnitsPerEm;
						if (currentKerning != kerning)
						{
							// The seed run already starts at the first entry, so its value is
							// overwritten instead of adding a second run there.
							if (previousIndex == entries.FirstIndex())
							{
								kernings.Items[kernings.LastIndex()] = kerning;
							}
							else
							{
								kernings.Add(kerning);
								entries.Items[previousIndex].Growth |= 4;
							}
							currentKerning = kerning;
						}
					}
					else if (currentKerning != 0.0)
					{
						kernings.Add(0.0);
						entries.Items[previousIndex].Growth |= 4;
						currentKerning = 0.0;
					}
				}
				previousIndex = index;
				previous = current;
			}
		}

		/// <summary>
		/// Order matters: the treatments may delete whitespace or turn linefeeds into spaces before
		/// the collapse step sees the final sequence.
		/// </summary>
		internal void NormalizeWhitespace()
		{
			ApplyWhitespaceTreatment();
			ApplyLinefeedTreatment();
			CollapseWhitespace();
		}

		public virtual void ApplyUnicodeRules()
		{
			Unicode.ApplyTailoring(entries, exceptions);
		}

		public ChainedDictionary<int, Unicode.BreakMode> Exceptions
		{
			get
			{
				return exceptions;
			}
			set
			{
				exceptions = value;
			}
		}

		/// <summary>
		/// Break opportunities are marked before the exception tailoring is applied, and both steps
		/// come before the break table is built.
		/// </summary>
		internal void FinalizeLayout(int breakMode, bool markSpecial)
		{
			Unicode.MarkOpportunities(entries);
			ApplyUnicodeRules();
			Unicode.BuildBreaks(Layout, breakMode);
			Unicode.FlagSpecialCharacters(Layout, markSpecial);
		}

		/// <summary>
		/// Applies the style's case transform by adding a per-character delta to the code point.
		/// Capitalize uses the title-case delta on entries already flagged WordStart and the
		/// lowercase delta on all others.
		/// </summary>
		internal void ApplyAlignment()
		{
			for (int i = 0; i < entries.Count; i++)
			{
				if ((entries.Items[i].Flags & (TextFlags.Skipped | TextFlags.Deleted)) != 0)
				{
					continue;
				}
				switch (categories[i].Decoration)
				{
				case CaseMode.Lowercase:
					entries.Items[i].CodePoint += entries.Items[i].Category.LowerCaseDelta;
					break;
				case CaseMode.Uppercase:
					entries.Items[i].CodePoint += entries.Items[i].Category.UpperCaseDelta;
					break;
				case CaseMode.Capitalize:
					if ((entries.Items[i].Flags & TextFlags.WordStart) != 0)
					{
						entries.Items[i].CodePoint += entries.Items[i].Category.TitleCaseDelta;
					}
					else
					{
						entries.Items[i].CodePoint += entries.Items[i].Category.LowerCaseDelta;
					}
					break;
				}
			}
		}

		/// <summary>
		/// Picks a font and glyph for every kept entry. An embedded first family uses its matching
		/// variant. Otherwise the lookup tries the descriptor's per-code-point cache, then its
		/// fonts registered for the character's charset, then the resolver, and stores any resolver
		/// hit in both caches. With no font found, the entry gets glyph 0 of the default font.
		/// </summary>
		internal void ResolveFonts(Dalronia.Fonts.Layout.FontResolver resolver)
		{
			// Runs first so that font lookups see the uppercased code points.
			ApplySmallCaps();
			Dalronia.Fonts.Font font;
			double score;
			for (int i = 0; i < entries.Count; i++)
			{
				if ((entries.Items[i].Flags & (TextFlags.Skipped | TextFlags.Deleted)) != 0)
				{
					continue;
				}
				Dalronia.Fonts.FontDescriptor fontDescriptor = categories[i].FontDescriptor;
				int codePoint = entries.Items[i].CodePoint;
				if (fontDescriptor.Families[0].IsEmbedded)
				{
					font = ((Dalronia.Fonts.EmbeddedFontFamily)fontDescriptor.Families[0]).Font.GetVariant(fontDescriptor.Weight, fontDescriptor.Style, fontDescriptor.Stretch, resolver.Settings);
				}
				else
				{
					if (!fontDescriptor.loadedFonts.TryGetValue(codePoint, out font))
					{
						SortedList<double, Dalronia.Fonts.Font> candidates;
						if (fontDescriptor.fontsByWeight.TryGetValue((int)entries.Items[i].Category.CharSet, out candidates))
						{
							foreach (Dalronia.Fonts.Font item in candidates.Values)
							{
								if (item.HasCode(codePoint))
								{
									font = item;
									fontDescriptor.loadedFonts.Set(codePoint, font);
									break;
								}
							}
						}
						if (font == null)
						{
							font = resolver.FindFont(fontDescriptor, codePoint, out score);
							if (font != null)
							{
								fontDescriptor.loadedFonts.Set(codePoint, font);
								fontDescriptor.AddFont(entries.Items[i].Category.CharSet, font, score);
							}
						}
					}
				}
				if (font == null)
				{
					entries.Items[i].Font = resolver.FindFont(new Dalronia.Fonts.FontDescriptor(resolver.Settings.DefaultFont), 0, out score).GetGlyph(0);
					continue;
				}
				entries.Items[i].Font = font.GetGlyph(font.Encoding.GlyphIndexByCode(codePoint));
				if (font.Encoding.HasSymbolicEncoding())
				{
					entries.Items[i].Flags |= TextFlags.Symbolic;
				}
			}
		}

		/// <summary>
		/// Decodes UTF-16 into code points. It throws on a low surrogate that comes first, and on a
		/// high surrogate that ends the string or is not followed by a low one. Example: U+D83D
		/// U+DE00 gives (0xD83D &lt;&lt; 10) + 0xDE00 - SurrogateOffset = 0x1F600.
		/// </summary>
		public void AppendText(string text, TextStyle style)
		{
			// Remembered so that BuildLayout can add a placeholder space when only empty strings
			// were appended.
			lastStyle = style;
			for (int i = 0; i < text.Length; i++)
			{
				int character = text[i];
				if (character >= 55296 && character <= 57343)
				{
					if (character >= 56320 || text.Length == i + 1)
					{
						throw new Exception("Invalid surrogate");
					}
					i++;
					char c = text[i];
					if (c >= 56320 && c <= 57343)
					{
						AddCharacter((character << 10) + c - SurrogateOffset, style);
						continue;
					}
					throw new Exception("Invalid surrogate");
				}
				AddCharacter(character, style);
			}
		}

		/// <summary>
		/// Returns null when nothing, not even an empty string, was appended. The passes run in
		/// this order because each relies on the one before: case mapping comes before font lookup,
		/// and fonts come before sizes and kerning. Once the layout exists, a navigator walks all
		/// entries and moves every cursor cached earlier to its position.
		/// </summary>
		public TextData BuildLayout(int breakMode, bool markSpecial, Dalronia.Fonts.Layout.FontResolver resolver)
		{
			if (entries.Count == 0)
			{
				if (lastStyle == null)
				{
					return null;
				}
				// A single space gives the Init steps a first entry to mark.
				AddCharacter(32, lastStyle);
			}
			NormalizeWhitespace();
			ApplyAlignment();
			ResolveFonts(resolver);
			FinalizeLayout(breakMode, markSpecial);
			ComputeSizes();
			AdjustGlyphs();
			ComputeKernings();
			InitAdvances();
			InitSpacings();
			InitPositions();
			InitSpaces();
			InitStyles();
			TextNavigator navigator = new TextNavigator(Layout.CreateStartCursor());
			if (headNode != null)
			{
				headNode.Set(navigator);
			}
			while (navigator.MoveNext(null, 65535))
			{
				if (nodes[navigator.Index] != null)
				{
					nodes[navigator.Index].Set(navigator);
				}
			}
			return Layout;
		}

		/// <summary>
		/// Resets the three character lists but keeps Layout, the head cursor and the last style.
		/// </summary>
		public void Clear()
		{
			entries.Clear();
			categories.Clear();
			nodes.Clear();
		}
	}
}
