/*
 * Loads a Type 1 font through Type1Interpreter and works on a copy of its font dictionary. Subset
 * rewrites the font name, Encoding and CharStrings for the codes in use and sets the modified
 * flag. With that flag set, Save writes a regenerated font; otherwise it copies the original
 * bytes. GlyphNames is a lazy cache that Subset clears, and BuildGlyph runs the font's own build
 * procedure to draw one outline.
 */
namespace Dalronia.Fonts
{
	using Dalronia.IO;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.IO;
	using System.Text;

	internal class Type1FontFile
	{
		private Stream stream;
		/// <summary>
		/// Set by Subset and StoreSfnts; decides whether Save regenerates the font or copies the
		/// source stream.
		/// </summary>
		private bool modified;
		private Type1Interpreter interpreter;
		private PsDictionary topDict;
		private PsDictionary privateDict;
		private PsDictionary fontInfo;
		private PsDictionary charStrings;
		private int glyphCount;
		private List<string> glyphNames;
		private EmbeddingPermissions permissions;
		private string version;
		private string notice;
		public Type1FontFile(Stream stream)
		{
			this.permissions = new EmbeddingPermissions();
			this.stream = stream;
			this.interpreter = new Type1Interpreter(stream);
			// The clone has its own key table, so replacing top-level entries leaves the
			// interpreter's dictionary unchanged, while nested dictionaries stay shared.
			this.topDict = this.interpreter.GetFontDictionary().Clone() as PsDictionary;
			if (this.topDict == null)
				throw new Exception("Incorrect font file");
			// A later match replaces an earlier one: FontInfo FSType beats FontInfo fsType, which
			// beats top-level FSType, then top-level fsType.
			if (this.topDict.ContainsKey("fsType"))
			{
				this.permissions = new EmbeddingPermissions((this.topDict["fsType"] as INumericObject).AsInt);
			}
			if (this.topDict.ContainsKey("FSType"))
			{
				this.permissions = new EmbeddingPermissions((this.topDict["FSType"] as INumericObject).AsInt);
			}
			// A missing Private entry leaves privateDict null, and a non-dictionary value makes
			// the cast throw.
			this.privateDict = (PsDictionary)this.topDict["Private"];
			ICloneableFontItem fontInfoItem = this.topDict["FontInfo"];
			if (fontInfoItem != null)
			{
				this.fontInfo = (PsDictionary)fontInfoItem;
				if (this.fontInfo.ContainsKey("fsType"))
				{
					this.permissions = new EmbeddingPermissions((this.fontInfo["fsType"] as INumericObject).AsInt);
				}
				if (this.fontInfo.ContainsKey("FSType"))
				{
					this.permissions = new EmbeddingPermissions((this.fontInfo["FSType"] as INumericObject).AsInt);
				}
				if (this.fontInfo.ContainsKey("version"))
				{
					this.version = "Version " + (this.fontInfo["version"] as PsString).ToString();
				}
				if (this.fontInfo.ContainsKey("Notice"))
				{
					this.notice = (this.fontInfo["Notice"] as PsString).ToString();
				}
			}
			this.charStrings = (PsDictionary)this.topDict["CharStrings"];
			// Without CharStrings the glyph count stays 0, and GlyphNames would fail if read.
			if (this.charStrings != null)
			{
				this.glyphCount = this.GlyphNames.Count;
			}
		}
		
		private void CopyOriginal(Stream stream)
		{
			this.stream.Seek(0L, SeekOrigin.Begin);
			byte[] arr = new byte[this.stream.Length];
			this.stream.Read(arr, 0, arr.Length);
			stream.Write(arr, 0, arr.Length);
		}
		
		public void Close()
		{
			stream.Close();
		}
		
		public EmbeddingPermissions FsType
		{
			get
			{
				return permissions;
			}
		}
		
		public string Subset(List<int> charcodes, PostScriptEncoding encoding, IFontInfo fontType)
		{
			return Subset(charcodes, encoding, null, fontType);
		}
		
		public string Subset(List<int> charcodes, PostScriptEncoding encoding, string fontName, IFontInfo fontType)
		{
			// A missing name is replaced by a generated subset tag, which is then prefixed to
			// FullName and FontName.
			if (fontName == null) fontName = Font.CreateSubsetTag(fontType);
			
			modified = true;
			
			SubsetState.SetFontName(fontName);
			
			if (fontInfo != null)
			{
				fontInfo["FullName"] = new PsString(fontName + (fontInfo["FullName"] as PsString).Value);
			}
			if (topDict.ContainsKey("FontName"))
			{
				var fontValue = (topDict["FontName"] as PsName).Value;
				topDict["FontName"] = new PsName(fontName + fontValue, true);
			}
			
			PsArray newEncoding = new PsArray(false);

			List<string> names = new List<string>();
			int max = 0;
			List<int> list = new List<int>();
			// Each code maps to a glyph slot, and the new Encoding gets max + 1 entries. All are
			// .notdef except the used slots, which take the name GetGlyphNameByCode returns for
			// that slot. Slots 3 and 7 give eight entries with names at 3 and 7, and an empty code
			// list leaves one .notdef.
			foreach (int code in charcodes)
			{
				int i = encoding.MapToGlyph(code);
				list.Add(i);
				max = Math.Max(i, max);
			}
			for (int i = 0; i <= max; ++i)
			{
				names.Add(".notdef");
			}
			foreach (int i in list)
			{
				names[i] = encoding.GetGlyphNameByCode(i);
			}

			for (int i = 0; i <= max; ++i)
			{
				newEncoding.Add(new PsName(names[i], true));
			}

			topDict["Encoding"] = newEncoding as ICloneableFontItem;

			PsDictionary newCharStrings = new PsDictionary();
			int counter = 0;
			// Keeps only glyphs named in the new Encoding; integer entries are renumbered 0, 1, 2
			// in enumeration order, and other values are kept unchanged.
			foreach (KeyValuePair<PsName, ICloneableFontItem> item in charStrings)
			{
				if (names.Contains(item.Key.Value))
				{
					var charstring = item.Value as PsInteger;
					if (charstring == null)
						newCharStrings.Add(item.Key, item.Value);
					else
						newCharStrings.Add(item.Key, new PsInteger(counter++));
				}
			}
			topDict["CharStrings"] = newCharStrings as ICloneableFontItem;
			charStrings = newCharStrings;
			
			glyphNames = null;
			glyphCount = GlyphNames.Count;
			return fontName;
		}
		
		public void Save(Stream stream, string definitionName)
		{
			if (modified)
			{
				Type1FontWriter writer = new Type1FontWriter(stream);
				writer.WriteFontHeader(SubsetState);
				writer.WriteFontDefinition(topDict, definitionName);
			}
			else
			{
				CopyOriginal(stream);
			}
		}
		
		public void WriteMetrics(Stream stream, FontTableFlags flags, ref int length1, ref int length2, ref int length3)
		{
			Type1FontWriter writer = new Type1FontWriter(stream);
			writer.WriteType1Font(this, flags, ref length1, ref length2, ref length3);
		}
		
		public Type1FontHeader SubsetState
		{
			get
			{
				return interpreter.Comments;
			}
		}
		
		public PsDictionary TopDict
		{
			get
			{
				return topDict;
			}
		}
		
		public ICloneableFontItem GetTopDictEntry(string key)
		{
			return topDict[key];
		}
		
		public ICloneableFontItem GetFontInfoEntry(string key)
		{
			if (fontInfo == null) return null;
			return fontInfo[key];
		}
		
		public string Notice
		{
			get
			{
				return notice;
			}
		}
		
		public string Version
		{
			get
			{
				return version;
			}
		}
		
		public ICloneableFontItem GetPrivateEntry(string key)
		{
			return privateDict[key];
		}
		
		public PsString GetCharString(string key)
		{
			return (PsString)charStrings[key];
		}
		
		public int GlyphCount
		{
			get
			{
				return glyphCount;
			}
		}
		
		/// <summary>
		/// .notdef is always index 0, even if CharStrings lacks it; the other names follow in
		/// dictionary enumeration order and stay cached until Subset resets the cache.
		/// </summary>
		public List<string> GlyphNames
		{
			get
			{
				if (glyphNames != null) return glyphNames;
				glyphNames = new List<string>();
				string notdef = ".notdef";
				glyphNames.Add(notdef);
				foreach (var item in charStrings.Keys)
				{
					string name = item.ToString();
					if (name != notdef)
					{
						glyphNames.Add(name);
					}
				}
				return glyphNames;
			}
		}
		
		public GlyphOutline BuildGlyph(int code, string glyphName)
		{
			bool usePSHintInfo = false;
			// Fonts that define BuildGlyph are called with the glyph name; others use BuildChar
			// with the character code.
			if (topDict.ContainsKey(new PsName("BuildGlyph"))) usePSHintInfo = true;
			
			GlyphOutline outline = new GlyphOutline(Rectangle.Empty);
			interpreter.SetGraphics(outline);
			// Feeds the interpreter the font, the name or code, the font again, the procedure key,
			// get and exec. This is the order PostScript uses to fetch a build procedure from a
			// font and call it. The drawing lands in the outline set as the graphics target.
			interpreter.Execute(topDict);
			string buildProcedure = "BuildChar";
			if (usePSHintInfo)
			{
				interpreter.Execute(new PsName(glyphName));
				buildProcedure = "BuildGlyph";
			}
			else
			{
				interpreter.Execute(new PsInteger(code));
			}
			
			interpreter.Execute(topDict);
			interpreter.Execute(new PsName(buildProcedure));
			interpreter.Execute(new PsName("get"));
			interpreter.Execute(new PsName("exec"));
			return outline;
		}
		
		
		public void StoreSfnts(Stream stream)
		{
			// Marks the font as modified so Save regenerates it with the new sfnts entry.
			modified = true;
			stream.Seek(0, SeekOrigin.Begin);
			long length = stream.Length;
			int ptr = 0;
			byte[] arr = new byte[65536];
			PsArray sfnts = new PsArray(false);
			// Reads 64 KiB pieces, one PsString each, so 150000 bytes give pieces of 65536, 65536
			// and 18928; a short final read is copied into an array of exact size.
			while (ptr < length)
			{
				int n = stream.Read(arr, 0, 65536);
				ptr += n;
				byte[] chunk = arr;
				if (n < arr.Length)
				{
					chunk = new byte[n];
					Array.Copy(arr, chunk, n);
				}
				sfnts.Add(new PsString(chunk));
			}
			topDict["sfnts"] = sfnts as ICloneableFontItem;
		}
	}
}
