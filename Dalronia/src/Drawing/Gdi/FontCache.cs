/*
 * Turns library fonts into GDI+ fonts and keeps them: font data is loaded once into a
 * PrivateFontCollection, the matching family is remembered per font, and GDI+ fonts are cached per
 * font and size. Data read from a stream or converted from another format is copied into unmanaged
 * memory that stays allocated until Dispose, which releases fonts, families, the collection and
 * then that memory.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Dalronia.Fonts;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing.Text;
using Font = Dalronia.Fonts.Font;
using FontStyle = System.Drawing.FontStyle;
using Dalronia.Drawing.Text;
using FontFamily = System.Drawing.FontFamily;

namespace Dalronia.Drawing.Gdi
{
	class FontCache : IDisposable
	{
		/// <summary>
		/// There is no Equals override, so keys compare by the default struct field comparison:
		/// same font and exactly equal size.
		/// </summary>
		struct FontKey
		{
			private readonly Font font;
			private readonly double size;

			public FontKey(Font font, double size)
			{
				this.font = font;
				this.size = size;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode() ^ font.GetHashCode() ^ size.GetHashCode();
			}
		}

		readonly PrivateFontCollection fontCollection = new PrivateFontCollection();
		readonly List<IntPtr> fontMemory = new List<IntPtr>();
		readonly Dictionary<Font, FontFamily> families = new Dictionary<Font, FontFamily>();

		FontFamily this[Font font]
		{
			get
			{
				// Synthetic fonts share their parent's family, so the parent is loaded and cached
				// instead.
				if (font.Kind == CidFontKind.SyntheticFont)
					font = (font as SyntheticFont).Parent;

				if (!families.ContainsKey(font))
				{
					if (font.Kind == CidFontKind.TrueTypeFont)
					{
						if (!string.IsNullOrEmpty(font.Location.Path))
							fontCollection.AddFontFile(font.Location.Path);
						else
						{
							// Stream-backed fonts are read fully in 2048-byte chunks before
							// copying, since AddMemoryFont takes a pointer and a length.
							var input = font.Location.OpenRead();
							var buffer = new MemoryStream();
							var chunk = new byte[2048];
							int length;

							while ((length = input.Read(chunk, 0, chunk.Length)) != 0)
								buffer.Write(chunk, 0, length);

							length = (int)buffer.Length;

							var memory = Marshal.AllocHGlobal(length);
							Marshal.Copy(buffer.GetBuffer(), 0, memory, length);
							fontCollection.AddMemoryFont(memory, length);
							fontMemory.Add(memory);

							// The stream is closed only when the location hands over ownership.
							if (font.Location.TakesOwnership)
								input.Close();
						}
					}
					else
					{
						var converted = new MemoryStream();
						Dalronia.Fonts.FontConverter.Convert(font).Save(converted, null);
						var size = (int)converted.Length;

						var memory = Marshal.AllocHGlobal(size);
						Marshal.Copy(converted.GetBuffer(), 0, memory, size);

						fontCollection.AddMemoryFont(memory, size);
						fontMemory.Add(memory);
					}

					// Searches every family in the collection, not only the one just added, by
					// case-insensitive name; if none matches, nothing is stored and the lookup
					// below throws KeyNotFoundException.
					foreach (var family in fontCollection.Families)
					{
						if (family.Name.ToUpper().Equals(font.FontFamily.ToUpper()))
						{
							families[font] = family;
							return family;
						}
					}
				}

				return families[font];
			}
		}

		readonly Dictionary<FontKey, System.Drawing.Font> fonts = new Dictionary<FontKey, System.Drawing.Font>();

		public System.Drawing.Font GetFont(Dalronia.Drawing.Text.TextLayouter.RunState state)
		{
			System.Drawing.Font var;
			if (!fonts.TryGetValue(new FontKey(state.CurrentFont, state.FontSizes[0]), out var))
			{
				FontStyle style = FontStyle.Regular;
				// Bold replaces italic rather than combining with it: an italic font of weight 700
				// gets FontStyle.Bold.
				if ((state.CurrentFont.Style & Dalronia.Fonts.FontStyle.Italic) != 0)
					style = FontStyle.Italic;
				if (state.CurrentFont.Weight >= 600)
					style = FontStyle.Bold;
                FontFamily family = this[state.CurrentFont];
                try
                {
                    var = new System.Drawing.Font(family, (float)state.FontSizes[0], style, GraphicsUnit.Point);

                }
                catch (Exception)
                {
                    // If creating the font fails, a regular Arial of the same size is cached under
                    // the same key instead.
                    var = new System.Drawing.Font(new FontFamily("Arial"), (float)state.FontSizes[0], GraphicsUnit.Point);
                }
                fonts.Add(new FontKey(state.CurrentFont, state.FontSizes[0]), var);
			}
			return var;
		}

		public int Count
		{
			get
			{
				return fonts.Count;
			}
		}

		public void Dispose()
		{
			foreach (var f in fonts.Values)
				f.Dispose();
			foreach (var f in families.Values)
				f.Dispose();
			fontCollection.Dispose();
			foreach (var m in fontMemory)
				Marshal.FreeHGlobal(m);
			fontMemory.Clear();
		}
	}
}
