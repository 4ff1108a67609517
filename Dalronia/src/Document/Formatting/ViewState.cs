/*
 * Holds a large set of formatting values plus nested style, colour, border, paragraph and
 * character objects. Reset fills in the defaults, and the offset constructor applies that default
 * state before it searches every FormattingRecordTable for a record at the given offset. For each
 * match it copies the record's style index and passes each of the record's property entries to
 * AddEntry. A later table that also matches overwrites StyleIndex.
 */
namespace Document.Formatting
{
	using System;
	using System.Collections.Generic;

	internal class ViewState : Document.Binary.Records.StructureBase
	{
		public ushort StyleIndex;

		public bool IsItalic;

		public bool IsUnderlined;

		public bool IsStrikethrough;

		public bool IsSmallCaps;

		public byte Justification;

		public byte LineSpacingRule;

		public byte Level;

		public byte Alignment;

		public bool KeepTogether;

		public uint LeftIndent;

		public uint RightIndent;

		public bool IsWidowControlled;

		public bool IsHyphenated;

		public int FirstLineIndent;

		public int SpaceBefore;

		public int SpaceAfter;

		public bool IsProtected;

		public bool IsHiddenText;

		public byte Tabs;

		public byte TabCount;

		public byte OutlineLevel;

		public bool IsRightToLeft;

		public ushort ColumnCount;

		public uint ColumnSpacing;

		public bool HasDropCap;

		public int DropCapLines;

		public int DropCapDistance;

		public bool IsSuppressed;

		public bool IsDefault;

		public bool IsPageBreakBefore;

		public bool IsPageBreakAfter;

		public bool IsLinked;

		public bool IsLocked;

		public bool IsAutoHyphen;

		public bool IsContextual;

		public ushort ShadeIndex;

		public bool IsTextboxTight;

		public bool IsNoWrap;

		public bool HasBorderTop;

		public short Rotation;

		public byte Version;

		public bool HasOverride;

		public bool IsFramed;

		public bool IsPositioned;

		public bool IsFloating;

		public bool IsEmpty;

		public int Spacing;

		public bool IsSectionStart;

		public bool IsSectionEnd;

		public short Indent1;

		public short Indent2;

		public short Indent3;

		public short Margin;

		public short Padding;

		public bool IsVerticalText;

		public bool IsBidi;

		public int Width;

		public int Height;

		public int Depth;

		public ViewState.ViewKind Kind;

		public bool IsTopAligned;

		public bool IsBottomAligned;

		public bool IsStretched;

		public int Top;

		public int Left;

		public int Right;

		public short Bottom;

		public List<short> Codes;

		public bool IsSorted;

		public uint Stamp;

		public uint Checksum;

		public ushort Mode;

		public bool IsInline;

		/// <summary>
		/// These measures, and Anchor and Pivot, are null after Reset, so readers must check for
		/// null.
		/// </summary>
		public ShapeMeasure Origin;

		public ShapeMeasure Start;

		public ShapeMeasure End;

		public ShapeMeasure Extent;

		public ShapeMeasure Anchor;

		public ShapeMeasure Pivot;

		public ViewSettings Settings;

		public ViewColorTable Palette;

		public ShadingDescriptor Shading;

		public ViewBorders Borders;

		public ViewStyles Styles;

		public ViewParagraphs Paragraphs;

		public List<ViewItem> Items;

		public ViewCharacters Characters;

		public bool IsDirty;

		public bool IsLoaded;

		/// <summary>
		/// Produces the pure default state from Reset.
		/// </summary>
		public ViewState()
		{
			this.Reset();
		}

		/// <summary>
		/// If no table holds the offset, the result is the same as the default constructor.
		/// </summary>
		public ViewState(int offset, List<FormattingRecordTable> records)
		{
			this.Reset();
			foreach (FormattingRecordTable entry in records)
			{
				int index = 0;
				// Offsets is indexed with the Records index, so every table needs at least as many
				// offsets as records.
				while (index < entry.Records.Length)
				{
					if (entry.Offsets[index] == offset)
					{
						this.StyleIndex = entry.Records[index].StyleIndex;
						foreach (PropertyEntry property in entry.Records[index].Entries)
						{
							this.AddEntry(property);
						}
						// Only the first match within a table is used, but the outer loop still
						// goes on to the remaining tables.
						break;
					}
					else
					{
						index++;
					}
				}
			}
		}

		/// <summary>
		/// Scalars become zero or false, and Kind becomes Default. Borders, Palette, Paragraphs,
		/// Characters, Styles and Settings get new objects, while Codes, Items, Shading and every
		/// measure are set to null.
		/// </summary>
		private void Reset()
		{
			this.IsEmpty = false;
			this.Justification = 0;
			this.LineSpacingRule = 0;
			this.FirstLineIndent = 0;
			this.DropCapDistance = 0;
			this.Top = 0;
			this.Height = 0;
			this.Depth = 0;
			this.Width = 0;
			this.Indent2 = 0;
			this.Indent3 = 0;
			this.Indent1 = 0;
			this.SpaceAfter = 0;
			this.SpaceBefore = 0;
			this.RightIndent = 0;
			this.LeftIndent = 0;
			this.DropCapLines = 0;
			this.Left = 0;
			this.ColumnSpacing = 0;
			this.Padding = 0;
			this.Margin = 0;
			this.Rotation = 0;
			this.IsAutoHyphen = false;
			this.IsContextual = false;
			this.IsNoWrap = false;
			this.HasOverride = false;
			this.IsProtected = false;
			this.IsHiddenText = false;
			this.IsBottomAligned = false;
			this.IsPositioned = false;
			this.IsBidi = false;
			this.IsVerticalText = false;
			this.IsStretched = false;
			this.IsInline = false;
			this.IsSectionStart = false;
			this.IsWidowControlled = false;
			this.IsUnderlined = false;
			this.IsStrikethrough = false;
			this.IsPageBreakBefore = false;
			this.IsSuppressed = false;
			this.HasDropCap = false;
			this.IsSorted = false;
			this.IsRightToLeft = false;
			this.KeepTogether = false;
			this.IsFramed = false;
			this.IsSectionEnd = false;
			this.IsLinked = false;
			this.IsSmallCaps = false;
			this.IsTopAligned = false;
			this.HasBorderTop = false;
			this.IsItalic = false;
			this.IsLocked = false;
			this.IsHyphenated = false;
			this.IsFloating = false;
			this.IsTextboxTight = false;
			this.IsPageBreakAfter = false;
			this.Alignment = 0;
			this.Level = 0;
			this.Stamp = 0;
			this.StyleIndex = 0;
			this.Mode = 0;
			this.Spacing = 0;
			this.Bottom = 0;
			this.Kind = ViewState.ViewKind.Default;
			this.Right = 0;
			this.TabCount = 0;
			this.Tabs = 0;
			this.ShadeIndex = 0;
			this.ColumnCount = 0;
			this.OutlineLevel = 0;
			this.Borders = new ViewBorders();
			this.Pivot = null;
			this.Anchor = null;
			this.End = null;
			this.Start = null;
			this.Extent = null;
			this.Origin = null;
			this.Palette = new ViewColorTable();
			this.Paragraphs = new ViewParagraphs();
			this.Characters = new ViewCharacters();
			this.Styles = new ViewStyles();
			this.Codes = null;
			this.Items = null;
			this.Shading = null;
			// These, together with the two settings values below, are the only defaults that are
			// not zero, false or null.
			this.IsDefault = true;
			this.Version = 9;
			ViewSettings settings = new ViewSettings();
			settings.n6BC7 = true;
			settings.n6BC6 = 240;
			this.Settings = settings;
		}

		public void AddEntry(PropertyEntry entry)
		{
		}

		/// <summary>
		/// The cast throws InvalidCastException unless the visitor implements
		/// IVisitor&lt;ViewState&gt;.
		/// </summary>
		public void Convert<T>(T visitor)
		{
			((Document.Binary.Records.IVisitor<ViewState>)((object)visitor)).Visit(this);
		}

		/// <summary>
		/// Values run from 0 for Default to 9 for Ninth.
		/// </summary>
		public enum ViewKind
		{
			Default,

			First,

			Second,

			Third,

			Fourth,

			Fifth,

			Sixth,

			Seventh,

			Eighth,

			Ninth
		}
	}
}
