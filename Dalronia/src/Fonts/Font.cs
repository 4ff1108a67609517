/*
 * Builds font objects from font files, tells file formats apart by their leading bytes, and serves
 * the metrics, naming and caching that every concrete font shares. Create and IsRecognizedFile
 * test the same signatures in the same order; CreateFontEntry reads only the name, OS/2 and post
 * tables, so a catalog entry can be built without a full parse. Style, Weight and Stretch come
 * lazily from ParseFalgs, which reads the font name once through FamilyKey. Codes used while
 * writing collect in UsedCodes through MapCode; EmitCodes then flushes them to the subclass and
 * clears the list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

using Dalronia.Collections;
using Dalronia.Fonts.Layout;
using Dalronia.Publisher.Configuration;
using Dalronia.Text;

namespace Dalronia.Fonts
{
	internal abstract class Font : IFontDescriptor, IComparable<Font>, ICloneable<Font>, ICloneable
	{
		/// <summary>
		/// Dictionary key for pseudoFonts; default struct equality compares all three fields
		/// exactly, so stretch 100.0 and 100.5 are separate entries.
		/// </summary>
		private struct PseudoFontKey
		{
			public int Weight;

			public FontStyle Style;

			public double Stretch;

			public PseudoFontKey(int weight, FontStyle fontStyle, double stretch)
			{
				Weight = weight;
				Style = fontStyle;
				Stretch = stretch;
			}
		}

		private FontSignature descriptor;

		protected FontHeaderData MetricTable;

		protected int EmUnits;

		protected double SlantAngle;

		protected int UnderlineOffset;

		protected int UnderlineSize;

		protected CidFontKind KindValue;

		protected int GlyphTotal;

		protected EmbeddingPermissions FlagBits;

		protected FontFeatureSet GenericCache;

		protected string NoticeText;

		protected string VersionText;

		protected URI LocationUri;

		internal FamilyKey NameInfo;

		/// <summary>
		/// One SyntheticFont per requested weight, style and stretch, filled by GetVariant and kept
		/// for the life of this font.
		/// </summary>
		private readonly Dictionary<Font.PseudoFontKey, SyntheticFont> pseudoFonts = new Dictionary<Font.PseudoFontKey, SyntheticFont>();

		/// <summary>
		/// Codes in the order MapCode first saw them; a code's position is its mapped value, and
		/// position 0 holds code 0 once any code is added.
		/// </summary>
		internal List<int> UsedCodes = new List<int>();

		/// <summary>
		/// -1 for a font that is a whole file; otherwise its position inside a collection, which
		/// makes Clone reopen it through FontCollectionReader and turns off the CapHeight and
		/// XHeight fallbacks.
		/// </summary>
		internal int CollectionIndex = -1;

		protected string BaseName = "";

		protected Rectangle FontBoxRect = new Rectangle(0, 0, 0, 0);

		protected int weight = 400;

		protected string FamilyName = "";

		protected double StretchValue = 100.0;

		/// <summary>
		/// -1 means not yet computed; ObjectNumber fills it on first read.
		/// </summary>
		protected int ObjectNumberCache = -1;

		/// <summary>
		/// Per-glyph GlyphMetrics, created on first request by GetGlyph and reused afterwards.
		/// </summary>
		private readonly IntDictionary<GlyphMetrics> glyphCache = new IntDictionary<GlyphMetrics>();

		/// <summary>
		/// -1 marks an unset value for both capHeight and xHeight.
		/// </summary>
		private int capHeight = -1;

		private int xHeight = -1;

		public abstract Encoding Encoding { get; }

		public abstract CodeMap Outlines { get; }

		public abstract Object Hints { get; }

		public abstract MetricsBase CharMap { get; }

		[MetricAttribute(CharsetKind.FontParser, 13)]
		public abstract int Ascent { get; }

		[MetricAttribute(CharsetKind.FontParser, 14)]
		public abstract int Descent { get; }

		internal abstract GlyphOutline GetOutline(int glyphId);

		public abstract int Width(int glyphId);

		public abstract Rectangle BBox(int glyphId);

		public abstract void Save(Stream stream, IFontInfo options);

		/// <summary>
		/// Does nothing when IsEmbeddable is false; otherwise it hands the collected codes to the
		/// subclass overload and empties the list, so a second call with no new codes emits
		/// nothing.
		/// </summary>
		public virtual void EmitCodes(IFontInfo options)
		{
			if (!IsEmbeddable)
			{
				return;
			}
			// Both reads are discarded; they only fill the cached heights before emission.
			_ = XHeight;
			_ = CapHeight;
			if (UsedCodes.Count != 0)
			{
				EmitCodes(UsedCodes, options);
				UsedCodes.Clear();
			}
		}

		internal abstract void EmitCodes(List<int> charCodes, IFontInfo options);

		public abstract void Close();

		[MetricAttribute(CharsetKind.FontParser, 2)]
		public string FontName => BaseName;

		[MetricAttribute(CharsetKind.FontParser, 3)]
		public string FontFamily => FamilyName;

		[MetricAttribute(CharsetKind.FontParser, 4)]
		public string Notice
		{
			get
			{
				// A missing notice is stored as an empty string, so callers never get null.
				if (NoticeText == null)
				{
					NoticeText = string.Empty;
				}
				return NoticeText;
			}
		}

		[MetricAttribute(CharsetKind.FontParser, 5)]
		public string Version
		{
			get
			{
				if (VersionText == null)
				{
					VersionText = "Version 1.0";
				}
				return VersionText;
			}
		}

		[MetricAttribute(CharsetKind.FontParser, 6)]
		public int Weight
		{
			get
			{
				// ParseFalgs runs on each read, but only the first call with NameInfo unset
				// changes weight.
				ParseFalgs();
				return weight;
			}
		}

		[MetricAttribute(CharsetKind.FontParser, 7)]
		public FontStyle Style
		{
			get
			{
				ParseFalgs();
				// Only the sign of the slant angle counts: negative gives Italic, positive
				// ReverseOblique, zero Normal, so Oblique is never returned.
				if (SlantAngle < 0.0)
				{
					return FontStyle.Italic;
				}
				if (SlantAngle > 0.0)
				{
					return FontStyle.ReverseOblique;
				}
				return FontStyle.Normal;
			}
		}

		[MetricAttribute(CharsetKind.FontParser, 8)]
		public double Stretch
		{
			get
			{
				ParseFalgs();
				return StretchValue;
			}
		}

		public FontSignature Descriptor
		{
			get
			{
				if (descriptor == null)
				{
					descriptor = new FontSignature(this);
				}
				return descriptor;
			}
		}

		[MetricAttribute(CharsetKind.FontParser, 0)]
		public CidFontKind Kind => KindValue;

		[MetricAttribute(CharsetKind.FontParser, 1)]
		public URI Location => LocationUri;

		[MetricAttribute(CharsetKind.FontParser, 10)]
		public Rectangle FontBBox => FontBoxRect;

		[MetricAttribute(CharsetKind.FontParser, 9)]
		public int GlyphCount => GlyphTotal;

		[MetricAttribute(CharsetKind.FontParser, 18)]
		public int UnderlinePosition => UnderlineOffset;

		[MetricAttribute(CharsetKind.FontParser, 19)]
		public int UnderlineThickness => UnderlineSize;

		[MetricAttribute(CharsetKind.FontParser, 20)]
		public double ItalicAngle => SlantAngle;

		[MetricAttribute(CharsetKind.FontParser, 22)]
		public int UnitsPerEm => EmUnits;

		public FontFeatureSet Generic
		{
			get
			{
				// Starts as an empty set; for fonts that hold a parsed file, it is replaced by a
				// set built from the OS/2 table's panose data, the font name and the italic angle.
				if (GenericCache == null)
				{
					GenericCache = new FontFeatureSet();
					if (this is IFontHolder)
					{
						FontHeader header = ((IFontHolder)this).Font2.GetTable(CffOperator.Os_2) as FontHeader;
						PanoseData panose = header.Signature;
						GenericCache = FontFeatureSet.Create(panose, FontName, ItalicAngle);
					}
				}
				return GenericCache;
			}
		}

		[MetricAttribute(CharsetKind.FontParser, 11)]
		public bool IsFixedPitch => FlagBits.AllowsEmbedding;

		[MetricAttribute(CharsetKind.FontParser, 12)]
		public virtual bool IsEmbeddable => FlagBits.AllowsSubsetting;

		[MetricAttribute(CharsetKind.FontParser, 17)]
		public int ObjectNumber
		{
			get
			{
				// A synthetic font reports its parent's value; a font with no file holder gets 0,
				// and a holder's value is its Font2.LineGap. The result is cached once computed.
				if (ObjectNumberCache == -1)
				{
					Font font = this;
					if (font.Kind == CidFontKind.SyntheticFont)
					{
						font = ((SyntheticFont)font).Parent;
					}
					IFontHolder holder = font as IFontHolder;
					if (holder == null)
					{
						ObjectNumberCache = 0;
					}
					else
					{
						ObjectNumberCache = holder.Font2.LineGap;
					}
				}
				return ObjectNumberCache;
			}
		}

		[MetricAttribute(CharsetKind.FontParser, 15)]
		public virtual int CapHeight
		{
			get
			{
				if (capHeight == -1)
				{
					// Measures the box height of the glyph for a fixed character code; an index of
					// 0 or one at or past GlyphTotal is ignored.
					int glyphIndex = Encoding.GlyphIndexByCode(88);
					if (glyphIndex < GlyphTotal && glyphIndex > 0)
					{
						capHeight = BBox(glyphIndex).Height;
					}
					// For a standalone font, a missing or implausible height falls back to two
					// thirds of the font box. Example: box height 1000 allows 333 to 875 (integer
					// division); a measured 900 becomes 666. A collection member keeps -1 if
					// nothing was measured, so the lookup repeats on each read.
					if (CollectionIndex == -1 && (capHeight == -1 || capHeight > FontBoxRect.Height * 7 / 8 || capHeight < FontBoxRect.Height / 3))
					{
						capHeight = FontBoxRect.Height * 2 / 3;
					}
				}
				return capHeight;
			}
		}

		[MetricAttribute(CharsetKind.FontParser, 16)]
		public virtual int XHeight
		{
			get
			{
				if (xHeight == -1)
				{
					// Same scheme as CapHeight, with a different character code and narrower
					// bounds.
					int glyphIndex = Encoding.GlyphIndexByCode(120);
					if (glyphIndex < GlyphTotal && glyphIndex > 0)
					{
						xHeight = BBox(glyphIndex).Height;
					}
					// Example: box height 1000 allows 166 to 500; a measured 600 or a missing
					// glyph gives 333.
					if (CollectionIndex == -1 && (xHeight == -1 || xHeight > FontBoxRect.Height / 2 || xHeight < FontBoxRect.Height / 6))
					{
						xHeight = FontBoxRect.Height / 3;
					}
				}
				return xHeight;
			}
		}

		public virtual FontHeaderData Metrics => MetricTable;

		[MetricAttribute(CharsetKind.FontParser, 21)]
		public virtual string PostScriptName => FontName.Replace(" ", "");

		public EmbeddingPermissions Flags => FlagBits;

		public virtual bool IsPseudoFont => false;

		protected Font(URI font)
		{
			LocationUri = font;
		}

		/// <summary>
		/// Runs once per font, guarded by NameInfo: FamilyKey.ApplyAttributes adjusts weight, style
		/// and StretchValue from the name. Italic and Oblique set the slant to -12, ReverseOblique
		/// to 12; a Normal result leaves any slant a subclass already set.
		/// </summary>
		private void ParseFalgs()
		{
			if (NameInfo == null)
			{
				NameInfo = new FamilyKey(FontName);
				FontStyle fs = FontStyle.Normal;
				FamilyKey.ApplyAttributes(NameInfo, ref weight, ref fs, ref StretchValue);
				if (fs == FontStyle.Italic || fs == FontStyle.Oblique)
				{
					SlantAngle = -12.0;
				}
				else if (fs == FontStyle.ReverseOblique)
				{
					SlantAngle = 12.0;
				}
			}
		}

		/// <summary>
		/// Code 0 always counts as present; any other code is present when its glyph index is
		/// nonzero.
		/// </summary>
		public bool HasCode(int charCode)
		{
			if (charCode != 0)
			{
				return this.Encoding.GlyphIndexByCode(charCode) != 0;
			}
			return true;
		}

		public GlyphMetrics GetGlyph(int glyphId)
		{
			if (!glyphCache.TryGetValue(glyphId, out GlyphMetrics value))
			{
				glyphCache.Set(glyphId, value = new GlyphMetrics(this, glyphId));
			}
			return value;
		}

		/// <summary>
		/// Returns this font when pseudo fonts are turned off or when it already matches the
		/// request within MatchesVariant's tolerance; otherwise it returns a cached SyntheticFont
		/// built from this one.
		/// </summary>
		public Font GetVariant(int weight1, FontStyle fs, double stretch, FontsSettings settings)
		{
			if (!settings.UsePseudoFonts || MatchesVariant(weight1, fs, stretch))
			{
				return this;
			}
			PseudoFontKey key = new PseudoFontKey(weight1, fs, stretch);
			if (!pseudoFonts.TryGetValue(key, out SyntheticFont value))
			{
				value = new SyntheticFont(this, weight1, fs, stretch, settings);
				pseudoFonts[key] = value;
			}
			return value;
		}

		/// <summary>
		/// Weight and stretch may each differ by up to 2. Example: weights 400 and 402 match, 400
		/// and 403 do not. Styles must be equal, except that Italic and Oblique count as equal.
		/// </summary>
		internal bool MatchesVariant(int otherWeight, FontStyle otherStyle, double otherStretch)
		{
			if (Math.Abs(weight - otherWeight) > 2)
			{
				return false;
			}
			if (Math.Abs(StretchValue - otherStretch) > 2.0)
			{
				return false;
			}
			if (Style == otherStyle)
			{
				return true;
			}
			if ((Style == FontStyle.Italic || Style == FontStyle.Oblique) && (otherStyle == FontStyle.Italic || otherStyle == FontStyle.Oblique))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the existing position of a code, or appends it and returns its new position.
		/// Example: on an empty list, MapCode(65) yields 1 because 0 is reserved first, MapCode(66)
		/// yields 2, and MapCode(65) again yields 1. IndexOf makes each lookup linear in the list
		/// length.
		/// </summary>
		public virtual int MapCode(int code)
		{
			int index = UsedCodes.IndexOf(code);
			if (index != -1)
			{
				return index;
			}
			if (UsedCodes.Count == 0)
			{
				UsedCodes.Add(0);
			}
			UsedCodes.Add(code);
			return UsedCodes.Count - 1;
		}

		public void AppendOutline(int glyphId, Dalronia.Drawing.IGeometryWriter<double> writer)
		{
			GetOutline(glyphId).ReplayTo(writer);
		}

		public virtual void DrawText(Dalronia.Publisher.Output.GraphicsContext context, double x, double y, double height, TextSpan text)
		{
		}

		/// <summary>
		/// A non-empty name from options is returned unchanged, with no '+' appended.
		/// </summary>
		internal static string CreateSubsetTag(IFontInfo options)
		{
			string text;
			if (options != null)
			{
				text = options.GetFontName();
				if (!string.IsNullOrEmpty(text))
				{
					return text;
				}
			}
			// Otherwise six characters, each drawn from the 26 codes starting at 65, followed by
			// '+'.
			Random random = new Random();
			text = "";
			for (int i = 0; i < 6; i++)
			{
				text = text + (char)(65 + random.Next(26));
			}
			return text + '+';
		}

		/// <summary>
		/// Standard fonts compare by name alone; all other fonts must share kind, location path and
		/// storage.
		/// </summary>
		public override bool Equals(object obj)
		{
			Font font = obj as Font;
			if (font == null)
			{
				return false;
			}
			if (this.Kind == CidFontKind.StandardFont && font.Kind == this.Kind)
			{
				return FontName == font.FontName;
			}
			return font.Kind == this.Kind && font.Location.Path == Location.Path && font.Location.Storage == Location.Storage;
		}

		/// <summary>
		/// Mirrors Equals: name hash for standard fonts, location hash otherwise.
		/// </summary>
		public override int GetHashCode()
		{
			if (this.Kind == CidFontKind.StandardFont)
			{
				return BaseName.GetHashCode();
			}
			return LocationUri.GetHashCode();
		}

		/// <summary>
		/// Reads the first 17 bytes and accepts them if they match any known font signature; any
		/// exception during the read or test yields false. The stream is closed only when the
		/// location takes ownership.
		/// </summary>
		public static bool IsRecognizedFile(URI location)
		{
			try
			{
				Stream stream = location.OpenRead();
				byte[] array = new byte[17];
				stream.Read(array, 0, 17);
				if (location.TakesOwnership)
				{
					stream.Close();
				}
				bool isTrueTypeTag = true;
				bool isTrueTypeVersion = true;
				bool isOpenType = true;
				for (int i = 0; i < 4; i++)
				{
					if (array[i] != StandardEncodings.TrueTypeVersionSignature[i])
					{
						isTrueTypeVersion = false;
					}
					if (array[i] != StandardEncodings.TrueTypeTagSignature[i])
					{
						isTrueTypeTag = false;
					}
					if (array[i] != StandardEncodings.OpenTypeSignature[i])
					{
						isOpenType = false;
					}
				}
				if (isOpenType || isTrueTypeVersion || isTrueTypeTag)
				{
					return true;
				}
				bool isCff = true;
				for (int j = 0; j < 2; j++)
				{
					if (array[j] != StandardEncodings.CffSignature[j])
					{
						isCff = false;
					}
				}
				if (isCff)
				{
					return true;
				}
				if (CommonUtilities.BytesToString(array, 0, StandardEncodings.CffTextSignature.Length) == StandardEncodings.CffTextSignature)
				{
					return true;
				}
				bool isPfb = true;
				for (int k = 0; k < 2; k++)
				{
					if (array[k] != StandardEncodings.PfbSignature[k])
					{
						isPfb = false;
					}
				}
				if (isPfb)
				{
					return true;
				}
				if (CommonUtilities.BytesToString(array, 0, StandardEncodings.Type1Signature.Length) == StandardEncodings.Type1Signature)
				{
					return true;
				}
				if (CommonUtilities.BytesToString(array, 0, StandardEncodings.Type1AltSignature.Length) == StandardEncodings.Type1AltSignature)
				{
					return true;
				}
			}
			catch
			{
			}
			return false;
		}

		public static bool IsCollectionFile(URI uri)
		{
			try
			{
				if (!URI.IsLocalPath(uri))
				{
					return false;
				}
				Stream stream = uri.OpenRead();
				byte[] array = new byte[StandardEncodings.CollectionSignature.Length];
				stream.Read(array, 0, array.Length);
				stream.Close();
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i] != StandardEncodings.CollectionSignature[i])
					{
						return false;
					}
				}
				return true;
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Sniffs the first 17 bytes and builds the matching font class; a non-local location, an
		/// unrecognized header or any exception yields null. On success the open stream is passed
		/// to the new font and not closed here.
		/// </summary>
		public static Font Create(URI location)
		{
			Stream stream = null;
			try
			{
				if (!URI.IsLocalPath(location))
				{
					return null;
				}
				stream = location.OpenRead();
				byte[] array = new byte[17];
				stream.Read(array, 0, 17);
				// Rewinds so the chosen parser reads the file from its start.
				stream.Seek(-17L, SeekOrigin.Current);
				bool isTrueTypeTag = true;
				bool isTrueTypeVersion = true;
				bool isOpenType = true;
				for (int i = 0; i < 4; i++)
				{
					if (array[i] != StandardEncodings.TrueTypeVersionSignature[i])
					{
						isTrueTypeVersion = false;
					}
					if (array[i] != StandardEncodings.TrueTypeTagSignature[i])
					{
						isTrueTypeTag = false;
					}
					if (array[i] != StandardEncodings.OpenTypeSignature[i])
					{
						isOpenType = false;
					}
				}
				// This signature is tested first and bypasses the open stream: the whole file is
				// read into a read-only memory stream.
				if (isOpenType)
				{
					stream.Close();
					byte[] buffer = File.ReadAllBytes(location.path);
					return new CIDFontType0(new MemoryStream(buffer, 0, buffer.Length, writable: false, publiclyVisible: true), location);
				}
				// A TrueType-style wrapper is parsed once; whether it holds a CFF table decides
				// between the two font classes.
				if (isTrueTypeTag || isTrueTypeVersion)
				{
					FontFile fontFile = new FontFile(stream);
					if (fontFile.GetTable(CffOperator.CFF) == null)
					{
						return new CIDFontType2(fontFile, location);
					}
					return new OpenTypeCffFont(fontFile, location);
				}
				bool isCff = true;
				for (int j = 0; j < 2; j++)
				{
					if (array[j] != StandardEncodings.CffSignature[j])
					{
						isCff = false;
					}
				}
				if (isCff)
				{
					return new CompactFontFormatFont(stream, location);
				}
				if (CommonUtilities.BytesToString(array, 0, StandardEncodings.CffTextSignature.Length) == StandardEncodings.CffTextSignature)
				{
					return new CffFontParser(stream, location);
				}
				bool isPfb = true;
				for (int k = 0; k < 2; k++)
				{
					if (array[k] != StandardEncodings.PfbSignature[k])
					{
						isPfb = false;
					}
				}
				if (isPfb)
				{
					return new Type1Font(stream, location);
				}
				if (CommonUtilities.BytesToString(array, 0, StandardEncodings.Type1Signature.Length) == StandardEncodings.Type1Signature)
				{
					return new Type1Font(stream, location);
				}
				if (CommonUtilities.BytesToString(array, 0, StandardEncodings.Type1AltSignature.Length) == StandardEncodings.Type1AltSignature)
				{
					return new Type1Font(stream, location);
				}
				// Last resort, checked only after every other signature fails: a first byte of
				// either value is taken as a text Type 1 font.
				if (array[0] == 33 || array[0] == 47)
				{
					return new Type1PfaFont(stream, location);
				}
				stream.Close();
				return null;
			}
			catch (Exception)
			{
				stream?.Close();
				return null;
			}
		}

		/// <summary>
		/// Reads an entry from the current stream position; for a collection member that is the
		/// member's own table directory. Returns null when the name or OS/2 table is absent or no
		/// usable name is found. Other formats are handed to FontEntry.Load.
		/// </summary>
		private static FontEntry CreateFontEntry(Stream stream, URI url, FontCache cache)
		{
			FontEntry fontEntry = new FontEntry(cache);
			fontEntry.LocationUri = url;
			bool isTrueTypeTag = true;
			bool isTrueTypeVersion = true;
			bool isOpenType = true;
			byte[] array = new byte[4];
			stream.Read(array, 0, 4);
			for (int i = 0; i < 4; i++)
			{
				if (array[i] != StandardEncodings.TrueTypeTagSignature[i])
				{
					isTrueTypeTag = false;
				}
				if (array[i] != StandardEncodings.TrueTypeVersionSignature[i])
				{
					isTrueTypeVersion = false;
				}
				if (array[i] != StandardEncodings.OpenTypeSignature[i])
				{
					isOpenType = false;
				}
			}
			if (isTrueTypeTag || isTrueTypeVersion || isOpenType)
			{
				// Table count, then 6 bytes skipped to reach the 16-byte table records; each has
				// its tag at +0 and table offset at +8.
				int tableCount = (int)BigEndianReader.ReadUInt16(stream);
				stream.Seek(6L, SeekOrigin.Current);
				array = new byte[16 * tableCount];
				stream.Read(array, 0, 16 * tableCount);
				int nameOffset = 0;
				int os2Offset = 0;
				int postOffset = 0;
				for (int j = 0; j < tableCount; j++)
				{
					string tag = System.Text.Encoding.ASCII.GetString(array, 16 * j, 4);
					int tableOffset = (int)BigEndianReader.ReadUInt32(array, 16 * j + 8);
					switch (tag)
					{
					case "name":
						nameOffset = tableOffset;
						break;
					case "OS/2":
						os2Offset = tableOffset;
						break;
					case "post":
						postOffset = tableOffset;
						break;
					}
				}
				// Offset 0 stands for a missing table, since no table record was found for it.
				if (nameOffset == 0 || os2Offset == 0)
				{
					return null;
				}
				double italicAngle = 0.0;
				if (postOffset != 0)
				{
					// The italic angle is read 4 bytes into the post table; without that table it
					// stays 0 and the style is Normal.
					stream.Seek(postOffset + 4, SeekOrigin.Begin);
					italicAngle = BigEndianReader.ReadFixed(stream);
				}
				if (italicAngle == 0.0)
				{
					fontEntry.StyleValue = FontStyle.Normal;
				}
				else if (italicAngle < 0.0)
				{
					fontEntry.StyleValue = FontStyle.Italic;
				}
				else
				{
					fontEntry.StyleValue = FontStyle.ReverseOblique;
				}
				string name = null;
				// Skips the first 2 bytes of the name table to read the record count and the
				// offset of the string storage.
				stream.Seek(nameOffset + 2, SeekOrigin.Begin);
				int recordCount = (int)BigEndianReader.ReadUInt16(stream);
				int storageOffset = (int)BigEndianReader.ReadUInt16(stream);
				array = new byte[12];
				for (int k = 0; k < recordCount; k++)
				{
					stream.Read(array, 0, 12);
					int platformId = (int)BigEndianReader.ReadUInt16(array);
					int encodingId = (int)BigEndianReader.ReadUInt16(array, 2);
					int languageId = (int)BigEndianReader.ReadUInt16(array, 4);
					int nameId = (int)BigEndianReader.ReadUInt16(array, 6);
					// Only records with one of these three platform, encoding and language
					// combinations are considered.
					if ((platformId != 3 || encodingId != 4 || languageId != 1028) && (platformId != 3 || languageId != 1033) && (platformId != 1 || encodingId != 0 || languageId != 0))
					{
						continue;
					}
					bool useRecord = false;
					// Name ID 4 records are always taken; name ID 1 only while no name is set. A
					// later matching record overwrites an earlier one, so the last taken record
					// wins.
					if (nameId == 4 || (nameId == 1 && name == null))
					{
						useRecord = true;
					}
					if (!useRecord)
					{
						continue;
					}
					int length = (int)BigEndianReader.ReadUInt16(array, 8);
					int stringOffset = (int)BigEndianReader.ReadUInt16(array, 10);
					long position = stream.Position;
					// String data lives at name table offset plus storage offset plus record
					// offset; the record position is saved first and restored afterwards.
					stream.Position = nameOffset + storageOffset + stringOffset;
					byte[] nameBytes = new byte[length];
					stream.Read(nameBytes, 0, length);
					// For this combination the odd bytes of each pair are packed into the first
					// half and decoded with code page 950. Example: length 10 gives 5 bytes to
					// decode.
					if (platformId == 3 && encodingId == 4 && languageId == 1028)
					{
						System.Text.Encoding encoding = System.Text.Encoding.GetEncoding(950);
						for (int l = 0; l < length / 2; l++)
						{
							nameBytes[l] = nameBytes[2 * l + 1];
						}
						name = encoding.GetString(nameBytes, 0, length / 2);
					}
					else if (platformId == 0 || platformId == 3)
					{
						// Swaps each byte pair so the big-endian text decodes with little-endian
						// Encoding.Unicode.
						System.Text.Encoding unicode = System.Text.Encoding.Unicode;
						for (int m = 0; m < length / 2; m++)
						{
							byte b = nameBytes[2 * m];
							nameBytes[2 * m] = nameBytes[2 * m + 1];
							nameBytes[2 * m + 1] = b;
						}
						name = unicode.GetString(nameBytes);
					}
					else
					{
						name = CommonUtilities.BytesToString(nameBytes, 0, length);
					}
					stream.Position = position;
				}
				if (name != null)
				{
					fontEntry.name = name;
				}
				else
				{
					return null;
				}
				stream.Seek(os2Offset, SeekOrigin.Begin);
				array = new byte[32];
				stream.Read(array, 0, 32);
				// OS/2 fields by offset: weight at 4, width class at 6 (turned into a stretch
				// percentage), embedding flags at 8 as a signed value.
				fontEntry.weight = (int)BigEndianReader.ReadUInt16(array, 4);
				fontEntry.StretchValue = FontStretch.IndexToPercentage((int)BigEndianReader.ReadUInt16(array, 6));
				EmbeddingPermissions permissions = new EmbeddingPermissions(BigEndianReader.ReadInt16(array, 8));
				fontEntry.EmbedAllowed = permissions.AllowsEmbedding;
				fontEntry.SubsetAllowed = permissions.AllowsSubsetting;
				// The next 10 bytes, right after the first 32 of the table, hold the panose data.
				array = new byte[10];
				stream.Read(array, 0, 10);
				PanoseData panose = new PanoseData(array);
				fontEntry.GenericSet = FontFeatureSet.Create(panose, fontEntry.Name, italicAngle);
				// Weight, style and stretch read from the tables may still be adjusted by
				// attributes parsed from the name.
				FamilyKey.ApplyAttributes(new FamilyKey(fontEntry.name), ref fontEntry.weight, ref fontEntry.StyleValue, ref fontEntry.StretchValue);
			}
			else
			{
				fontEntry.Load();
			}
			return fontEntry;
		}

		/// <summary>
		/// Any exception, including one from CreateFontEntry, is caught and yields null; the stream
		/// is closed only when the location takes ownership.
		/// </summary>
		internal static FontEntry LoadTrueTypeFile(URI location, FontCache cache)
		{
			Stream stream = null;
			try
			{
				stream = location.OpenRead();
				FontEntry result = CreateFontEntry(stream, location, cache);
				if (location.TakesOwnership)
				{
					stream.Close();
				}
				return result;
			}
			catch
			{
				if (stream != null && location.TakesOwnership)
				{
					stream.Close();
				}
				return null;
			}
		}

		/// <summary>
		/// Reads the 12-byte collection header and builds one entry per member offset. Unlike
		/// LoadTrueTypeFile, read errors are not caught here.
		/// </summary>
		internal static List<FontEntry> LoadCollection(URI location, FontCache cache)
		{
			byte[] array = new byte[12];
			Stream stream = location.OpenRead();
			stream.Read(array, 0, array.Length);
			for (int i = 0; i < StandardEncodings.CollectionSignature.Length; i++)
			{
				if (array[i] != StandardEncodings.CollectionSignature[i])
				{
					return null;
				}
			}
			List<FontEntry> list = new List<FontEntry>();
			int fontCount = (int)BigEndianReader.ReadUInt32(array, 8);
			// The count is read unsigned and cast, so values past int.MaxValue turn negative and
			// are rejected, as is a count whose 4-byte offsets would not fit in the rest of the
			// stream. Example: 3 fonts need 12 more bytes.
			if (fontCount < 0 || 4L * fontCount > stream.Length - stream.Position)
			{
				if (location.TakesOwnership)
				{
					stream.Close();
				}
				return null;
			}
			array = new byte[4 * fontCount];
			stream.Read(array, 0, array.Length);
			for (int j = 0; j < fontCount; j++)
			{
				int fontOffset = (int)BigEndianReader.ReadUInt32(array, 4 * j);
				// Offsets outside the stream are skipped, and members without a usable name or
				// OS/2 table are dropped.
				if (fontOffset < 0 || fontOffset >= stream.Length)
				{
					continue;
				}
				stream.Seek(fontOffset, SeekOrigin.Begin);
				FontEntry fontEntry = CreateFontEntry(stream, location, cache);
				if (fontEntry != null)
				{
					// FaceIndex is the position in the offset table, so skipped members leave gaps
					// in the numbering.
					fontEntry.FaceIndex = j;
					list.Add(fontEntry);
				}
			}
			if (location.TakesOwnership)
			{
				stream.Close();
			}
			return list;
		}

		public static bool IsStandardFont(Font font)
		{
			if (font.Kind == CidFontKind.StandardFont)
			{
				return true;
			}
			if (font is SyntheticFont pseudoFont && pseudoFont.Parent.Kind == CidFontKind.StandardFont)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Opens a fresh font from the same location, which may return null if the file can no
		/// longer be read.
		/// </summary>
		public virtual Font Clone()
		{
			if (CollectionIndex == -1)
			{
				return Create(LocationUri);
			}
			return FontCollectionReader.OpenFont(LocationUri, CollectionIndex);
		}

		object ICloneable.Clone()
		{
			return Clone();
		}

		/// <summary>
		/// Orders fonts only by their embedding permission flags.
		/// </summary>
		public int CompareTo(Font font)
		{
			return FlagBits.CompareTo(font.FlagBits);
		}
	}
}
