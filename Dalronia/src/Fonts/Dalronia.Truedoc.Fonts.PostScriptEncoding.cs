/*
 * Resolves character codes, glyph names and glyph indexes for a font whose encoding is a name or
 * an array of names and whose char strings dictionary lists the glyphs. Load runs on the first
 * lookup that needs it and fills four maps: code to name, name to code, name to glyph and glyph to
 * name. Lookups give .notdef or 0 when an entry is missing.
 */
using System;
using System.Collections.Generic;

namespace Dalronia.Fonts
{
	internal class PostScriptEncoding : Encoding
	{
		public PostScriptEncoding(ICloneableFontItem encodingObject, PsDictionary charStrings, int glyphCount)
		{
			this.encodingObject = encodingObject;
			this.charStrings = charStrings;
			this.glyphCount = glyphCount;
		}

		/// <summary>
		/// A name placed at several codes keeps the highest one in nameToCode, since codes are
		/// added in rising order.
		/// </summary>
		private void Add(int code, string glyphName)
		{
			codeToName[code] = glyphName;
			nameToCode[glyphName] = code;
		}

		private void Add(string glyphName, int glyph)
		{
			nameToGlyph[glyphName] = glyph;
			glyphToName[glyph] = glyphName;
		}

		private void Load()
		{
			if (loaded)
			{
				return;
			}
			int index;
			// Only the name StandardEncoding or an array is accepted; a shorter array is padded
			// with .notdef up to code 255.
			switch (encodingObject.Type)
			{
			case PdfObjectType.Name:
				if (((PsName)encodingObject).Value != "StandardEncoding")
				{
					throw new Exception("Incorrect Encoding");
				}
				for (index = 0; index < 256; index++)
				{
					Add(index, StandardEncodings.Standard[index]);
				}
				break;
			case PdfObjectType.Array:
				PsArray array = (PsArray)encodingObject;
				for (index = 0; index < array.Count; index++)
				{
					Add(index, ((PsName)array[index]).Value);
				}
				for (; index < 256; index++)
				{
					Add(index, notDef);
				}
				break;
			default:
				throw new Exception("Incorrect Encoding");
			}
			if (charStrings != null)
			{
				// If the first dictionary value is a number, every value is taken as its key's
				// glyph index and .notdef gets no entry. Otherwise glyphs are numbered from 1 in
				// dictionary enumeration order, with .notdef at 0.
				int glyph = 1;
				bool hasGlyphIndexes = false;
				foreach (PsName key in charStrings.Keys)
				{
					hasGlyphIndexes = charStrings[key] is INumericObject;
					break;
				}
				if (!hasGlyphIndexes)
				{
					Add(notDef, 0);
				}
				foreach (PsName key in charStrings.Keys)
				{
					if (key.Value != notDef)
					{
						if (hasGlyphIndexes)
						{
							glyph = (charStrings[key] as INumericObject).AsInt;
						}
						Add(key.Value, glyph);
						glyph++;
					}
				}
			}
			loaded = true;
		}

		public override string GetName(int glyph)
		{
			if (glyph <= 0)
			{
				return notDef;
			}
			Load();
			string result;
			if (!glyphToName.TryGetValue(glyph, out result))
			{
				return notDef;
			}
			return result;
		}

		public string GetGlyphNameByCode(int code)
		{
			// Code 0 gives .notdef even though Load stores a name for it.
			if (code > 255 || code <= 0)
			{
				return notDef;
			}
			Load();
			return codeToName[code];
		}

		public override int GlyphIndexByName(string name)
		{
			if (name == notDef)
			{
				return 0;
			}
			Load();
			int result;
			if (!nameToGlyph.TryGetValue(name, out result))
			{
				return 0;
			}
			return result;
		}

		public override int GlyphIndexByCode(int code)
		{
			if (code > 255 || code <= 0)
			{
				return 0;
			}
			Load();
			string name = codeToName[code];
			int result;
			if (!nameToGlyph.TryGetValue(name, out result))
			{
				return 0;
			}
			return result;
		}

		/// <summary>
		/// Goes from glyph to name to code, giving 0 if either step has no entry.
		/// </summary>
		public override int MapToGlyph(int glyph)
		{
			if (glyph <= 0)
			{
				return 0;
			}
			Load();
			string name;
			if (!glyphToName.TryGetValue(glyph, out name))
			{
				return 0;
			}
			int result;
			if (!nameToCode.TryGetValue(name, out result))
			{
				return 0;
			}
			return result;
		}

		public int GetCharCode(string glyphName)
		{
			if (glyphName == notDef)
			{
				return 0;
			}
			Load();
			int result;
			if (!nameToCode.TryGetValue(glyphName, out result))
			{
				return 0;
			}
			return result;
		}

		public override int GlyphCount
		{
			get
			{
				return glyphCount;
			}
		}

		private static string notDef = ".notdef";

		private ICloneableFontItem encodingObject;

		private PsDictionary charStrings;

		private bool loaded;

		private int glyphCount;

		private string[] codeToName = new string[256];

		private Dictionary<string, int> nameToCode = new Dictionary<string, int>();

		private Dictionary<int, string> glyphToName = new Dictionary<int, string>();

		private Dictionary<string, int> nameToGlyph = new Dictionary<string, int>();
	}
}
