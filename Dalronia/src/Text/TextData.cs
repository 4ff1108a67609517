/*
 * Stores text as a slot collection of character entries plus parallel slot collections of layout
 * values. Each entry's Growth bits say which value collections advance to their next slot when a
 * cursor enters that entry, which lets runs of entries share one value. Cursors from
 * CreateStartCursor and CreateEndCursor bracket the text, and the lazily built Range wraps them
 * with a navigator. Entries carry a code point, a font and flag bits, with a bidi level packed
 * into the top of the flags. Reference counting disposes the object when its count falls back to
 * zero.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Dalronia.Fonts;

namespace Dalronia.Text
{
	class TextData : IReferenceCounted, System.IDisposable
	{
		#region Grow flags.
		/// <summary>
		/// Bit values for CharEntry.Growth, each paired with its bit position, so every Index
		/// constant is the shift of its Grow flag, e.g. GrowWordSpace 16 = 1 &lt;&lt;
		/// WordSpaceIndex 4.
		/// </summary>
		public const int GrowBidi = 1;
		public const int BidiIndex = 0;
		public const int GrowEm = 2;
		public const int EmIndex = 1;
		public const int GrowKerning = 4;
		public const int KerningIndexGrow = 2;
		public const int GrowBaseline = 8;
		public const int BaselineIndex = 3;
		public const int GrowWordSpace = 16;
		public const int WordSpaceIndex = 4;
		public const int GrowCharSpace = 32;
		public const int CharSpaceIndex = 5;
		public const int GrowMargin = 64;
		public const int MarginIndex = 6;
		public const int GrowHalfSpace = 128;
		public const int HalfSpaceIndex = 7;
		#endregion


		#region Link.
		public System.Collections.Generic.List<object>
			Annotations;
		public object Tag;
		#endregion


		#region Layout fields.
		internal TextCursor Anchor;
		internal Dalronia.Text.TextCursorWrapper cursorRange;
		#endregion


		#region Data.

		/// <summary>
		/// Character at index.
		/// </summary>
		public Dalronia.Collections.SlotCollection<TextData.CharEntry>
			Entries;

		public Dalronia.Collections.SlotCollection<int> Values;

		internal Dalronia.Collections.SlotCollection<double> Sizes;
		internal Dalronia.Collections.SlotCollection<double> Kernings;
		internal Dalronia.Collections.SlotCollection<double> Spaces;
		internal Dalronia.Collections.SlotCollection<double> Advances;
		internal Dalronia.Collections.SlotCollection<double> Spacings;
		internal Dalronia.Collections.SlotCollection<WritingOrientation> Styles;
		internal Dalronia.Collections.SlotCollection<double> Positions;
		#endregion

		/// <summary>
		/// Only flags the entry as deleted. It stays in Entries, so cursor indices remain valid,
		/// while ToString and ToMarkup leave it out.
		/// </summary>
		public void HideEntry(int index)
		{
			ref TextData.CharEntry entry = ref Entries.Items[index];
			entry.Flags |= TextFlags.Deleted;
		}

		#region Enumerators.
		public Dalronia.Collections.IntDictionary<TextCursor>
			Cursors =
			new Dalronia.Collections.IntDictionary<TextCursor>();
		public Dalronia.Collections.IntDictionary<TextCursor>
			Watchers =
			new Dalronia.Collections.IntDictionary<TextCursor>();
		#endregion

		#region Constructors.
		public TextData()
		{
			Entries = new Dalronia.Collections.SlotCollection<TextData.CharEntry>();
		}
		/// <summary>
		/// Shares the given collection; the value collections stay null until set, e.g. by
		/// InitSizes.
		/// </summary>
		internal TextData(Dalronia.Collections.SlotCollection<TextData.CharEntry> entries)
		{
			this.Entries = entries;
		}
		public TextData(
			Dalronia.Collections.SlotCollection<TextData.CharEntry> entries,
			Dalronia.Collections.SlotCollection<double> sizes,
			Dalronia.Collections.SlotCollection<double> spaces,
			Dalronia.Collections.SlotCollection<double> kernings,
			Dalronia.Collections.SlotCollection<double> advances,
			Dalronia.Collections.SlotCollection<double> spacings,
			Dalronia.Collections.SlotCollection<int> values,
			Dalronia.Collections.SlotCollection<WritingOrientation> styles,
			Dalronia.Collections.SlotCollection<double> positions)
		{
			this.Entries = entries;
			Sizes = sizes;
			Spaces = spaces;
			Kernings = kernings;
			Advances = advances;
			Spacings = spacings;
			Values = values;
			Styles = styles;
			Positions = positions;
			// Set all grow flags on the first entry so that
			// every value is laid out again by default.
			this.Entries.Items[this.Entries.FirstIndex()].Growth = 255;
		}
		#endregion


		/// <summary>
		/// Built on first access and cached. The span runs from a fresh start cursor to the end
		/// cursor at that moment, and the navigator begins at the before-first position.
		/// </summary>
		internal Dalronia.Text.TextCursorWrapper Range
		{
			get
			{
				if (cursorRange == null)
				{
					cursorRange = new Dalronia.Text.TextCursorWrapper(
						new Dalronia.Text.TextSpan(
							CreateStartCursor(), CreateEndCursor()),
						new Dalronia.Text.TextNavigator(
							CreateStartCursor()));
				}
				return cursorRange;
			}
		}
		

		#region Grow parameters (object) functions.
		public void AddEntry(
			int codePoint, Dalronia.Fonts.GlyphMetrics font, TextFlags flags)
		{
			Entries.Add(new TextData.CharEntry(codePoint, font, flags));
		}
		/// <summary>
		/// May run only once, since a second call throws. Setting growth bit 2 on the first entry
		/// makes the single size slot apply from there onward: a navigator entering that entry
		/// steps SizeIndex from -2 into the slot.
		/// </summary>
		public void InitSizes(double size)
		{
			if (Sizes != null)
			{
				throw new System.InvalidOperationException();
			}

			Sizes = new Dalronia.Collections.SlotCollection<double>() {
				size };
			ref TextData.CharEntry entry = ref Entries.Items[Entries.FirstIndex()];
			entry.Growth |= 2;
		} 
		#endregion

		#region Shortcut functions
		/// <summary>
		/// ReadCodePoint advances index past each code point it reads, so the loop adds one entry
		/// per code point, with no font and no flags.
		/// </summary>
		public void AddText(string text) {
			int index = 0;
			while (index < text.Length)
			{
				AddEntry(
					CommonUtilities.ReadCodePoint(text, ref index),
					null,
					TextFlags.None);
			}
		}
		#endregion

		#region Cursor functions.

		public Dalronia.Text.TextCursor CreateStartCursor()
		{
			// Every index starts at -2, the before-first position, which StepForward turns into
			// the first slot.
			Dalronia.Text.TextCursor cursor = new TextCursor(-2, this)
				{
					ValueIndex = -2,
					SpaceIndex = -2,
					SpacingIndex = -2,
					SizeIndex = -2,
					StyleIndex = -2,
					PositionIndex = -2,
					KerningIndex = -2,
					AdvanceIndex = -2
				};
			return cursor;
		}
		public Dalronia.Text.TextCursor CreateEndCursor()
		{
			// Each slot index points at the last slot of its collection; collections that are
			// still null leave the index at 0.
			Dalronia.Text.TextCursor cursor = new TextCursor(
				Entries.LastIndex(), this);
			if (Values != null) {
				cursor.ValueIndex = Values.LastIndex();
			}
			if (Spaces != null) {
				cursor.SpaceIndex = Spaces.LastIndex();
			}
			if (Spacings != null) {
				cursor.SpacingIndex = Spacings.LastIndex();
			}
			if (Sizes != null) {
				cursor.SizeIndex = Sizes.LastIndex();
			}
			if (Styles != null) {
				cursor.StyleIndex = Styles.LastIndex();
			}
			if (Positions != null) {
				cursor.PositionIndex = Positions.LastIndex();
			}
			if (Kernings != null) {
				cursor.KerningIndex = Kernings.LastIndex();
			}
			if (Advances != null) {
				cursor.AdvanceIndex = Advances.LastIndex();
			}
			return cursor;
		}
		#endregion

		#region Functions.
		public struct CharEntry
		{
			/// <summary>
			/// The top five bits of Flags hold the level.
			/// </summary>
			private const uint LevelMask = 0xF8000000;

			public int CodePoint;
			public Dalronia.Fonts.GlyphMetrics Font;
			public int Growth;
			public TextFlags Flags;
			public CharEntry(int codePoint)
				: this(codePoint, null, TextFlags.None, 0)
			{
			}
			public CharEntry(int codePoint, Dalronia.Fonts.GlyphMetrics font, TextFlags flags)
				: this(codePoint, font, flags, 0)
			{
			}
			public CharEntry(int codePoint, Dalronia.Fonts.GlyphMetrics font,
				TextFlags flags, int growth) {
				this.CodePoint = codePoint;
				this.Font = font;
				this.Flags = flags;
				this.Growth = growth;
			}

			/// <summary>
			/// Level lives in bits 27–31, so only 0–31 round-trips. Setting 3 clears those bits and
			/// ORs in 3 &lt;&lt; 27 = 0x18000000, and reading masks and shifts that back to 3.
			/// </summary>
			public int Level {
				get
				{
					return (int)((uint)
						((int)Flags
						& unchecked((int)LevelMask)) >> 27);
				}
				set
				{
					Flags &= unchecked(
						(TextFlags)((int)~LevelMask));
					Flags |= unchecked(
						(TextFlags)(value << 27));
				}
			}
			/// <summary>
			/// With BreakClassOverride set, the class is fixed at 18; otherwise it comes from the
			/// code point's CharInfo group.
			/// </summary>
			public int BreakClass
			{
				get
				{
					if ((Flags & (TextFlags.BreakClassOverride)) != 0) {
						return 18;
					}
					return Category.GeneralGroup;
				}
			}

			public bool IsSkipped {
				get {
					return !((Flags & TextFlags.Skipped) == 0);
				}
				set {
					if (value) {
						Flags |= TextFlags.Skipped;
					} else if (IsSkipped) {
						Flags
							= (Dalronia.Text.TextFlags)
							((int)(Flags) - 4);
					}
				}
			}
			public bool IsVisible
			{
				get
				{
					return
						(Flags & (TextFlags.Skipped | TextFlags.Deleted)) == 0
						&& !(CodePoint == GrowCharSpace);
				}
			}
			/// <summary>
			/// True unless the entry is attached to the one before it (a combining mark or joiner),
			/// so each cluster of characters starts at exactly one entry.
			/// </summary>
			public bool IsClusterStart
			{
				get { return (Flags & TextFlags.Attached) == 0; }
			}
			public bool IsPlain
			{
				get {
					return (Flags
						& (TextFlags.Skipped | TextFlags.Deleted)) == 0;
				}
			}
			public bool IsDeleted
			{
				get
				{
					return !((Flags & TextFlags.Deleted) == 0);
				}
				set
				{
					if (value)
					{
						Flags |= TextFlags.Deleted;
					}
					else if (IsDeleted)
					{
						Flags
							= (Dalronia.Text.TextFlags)
							((int)Flags - 1024);
					}
				}
			}
			public CharInfo Category
			{
				get
				{
					return CharInfo.Entries[CodePoint];
				}
			}

			#region Functions.
			/// <summary>
			/// Shows the character followed by its growth bits. For 'a' with Growth 34 (2 + 32) the
			/// result is "a:grow EM,CS;", and 255 prints as ":grow ALL;".
			/// </summary>
			public override string ToString()
			{
				if (CodePoint == 0) {
					return "#EMPTY";
				}
				TextBuilder sb = new TextBuilder();
				sb.Append((char)CodePoint);
				if (Growth == 0xFF) {
					sb.Append(":grow ALL;");
				} else if (Growth != 0) {
					sb.Append(":grow ");
					if ((Growth & 2) != 0) {
						sb.Append("EM,");
					}
					if ((Growth & GrowCharSpace) != 0) {
						sb.Append("CS,");
					}
					if ((Growth & GrowWordSpace) != 0) {
						sb.Append("WS,");
					}
					if ((Growth & 1) != 0) {
						sb.Append("BIDI,");
					}
					if ((Growth & 8) != 0) {
						sb.Append("BSLN,");
					}
					if ((Growth & 4) != 0) {
						sb.Append("KRN,");
					}
					if ((Growth & GrowHalfSpace) != 0) {
						sb.Append("HS,");
					}
					if ((Growth & GrowMargin) != 0) {
						sb.Append("GM,");
					}
					// Drops the trailing comma left by the last matched bit before the semicolon
					// is added.
					sb.Length -= 1;
					sb.Append(";");
				}
				return sb.ToString();
			} 
			#endregion
		}

		/// <summary>
		/// Wraps the text in bold and appends only entries that are neither skipped nor deleted,
		/// though break flags still emit their marker on hidden entries. Each marker closes and
		/// reopens bold, so "ab" with a break allowed after 'a' gives
		/// "&lt;b&gt;a&lt;/b&gt;&lt;sup&gt;÷&lt;/sup&gt;&lt;b&gt;b&lt;/b&gt;".
		/// </summary>
		public string ToMarkup()
		{
			TextBuilder sb = new TextBuilder();
			sb.Append("<b>");

			int i = -2;
			for (; ; )
			{
				// Stepping from -2 yields the first entry, and -1 means the walk is done.
				i = Entries.StepForward(i);
				if (i == -1)
				{
					sb.Append("</b>");
					return sb.ToString();
				}
				if ((Entries[i].Flags & (
					Dalronia.Text.TextFlags.Skipped |
					Dalronia.Text.TextFlags.Deleted)) == 0)
				{
					sb.Append((char)(Entries[i].CodePoint));
				}
				if ((Entries[i].Flags &
					TextFlags.BreakAllowed) != 0)
				{
					sb.Append("</b><sup>÷</sup><b>");
				}
				if ((Entries[i].Flags &
					TextFlags.HyphenBreak) != 0)
				{
					sb.Append("</b><sup>-</sup><b>");
				}
				if ((Entries[i].Flags &
					TextFlags.MandatoryBreak) != 0)
				{
					sb.Append("</b><sup>!</sup><b>");
				}
			}
		}

		/// <summary>
		/// A refCount of -1 marks disposal; a new object starts at 0, so the first call makes it 1.
		/// </summary>
		public void AddReference() {
			if (refCount == -1) {
				throw new ObjectDisposedException(
					"TextData");
			}
			refCount++;
		}
		/// <summary>
		/// Ignored once disposed, and throws if the count is already 0; the call that brings the
		/// count back to 0 disposes the object.
		/// </summary>
		public void ReleaseReference() {
			if (refCount == -1) {
				return;
			}
			if (refCount == 0) {
				throw new System.InvalidOperationException();
			}
			refCount--;
			if (refCount == 0) {
				Dispose();
			}
		}
		private int refCount;
		/// <summary>
		/// The current reference count, or -1 after disposal.
		/// </summary>
		public int Depth {
			get {
				return refCount;
			}
		}
		public virtual void Dispose() {
			if (refCount != -1) {
				refCount = -1;
			}
		}

		public override string ToString() {
			return ToString(-2, Entries.LastIndex());
		}

		/// <summary>
		/// The do-while steps before reading, so startIndex itself is excluded and endIndex is
		/// included. With -2 and the last index, the whole text is produced, minus deleted entries.
		/// </summary>
		public string ToString(
			int startIndex, int endIndex) {
			System.Text.StringBuilder sb =
				new System.Text.StringBuilder();
			int i = startIndex;
			do {
				i = Entries.StepForward(i);
				if (!Entries.Items[i].IsDeleted) {
					CommonUtilities.AppendCodePoint(sb, Entries[i].CodePoint);
				}
			} while (i != endIndex);
			return sb.ToString();
		}
		#endregion
	}
}
