using System;
using System.Collections.Generic;
using System.IO;

namespace Dalronia.Fonts
{
    /// <summary>
    ///     A class that represents a table holding glyph data.
    /// </summary>
    class SubsetTable : IFontWriter
    {
        private CffFont font;

        /// <summary>
        ///     Initializes a new instance of the <see cref="SubsetTable"/> class from
        ///     a <see cref="Stream"/>.
        /// </summary>
        public SubsetTable(Stream stream)
        {
            // All parsing is handed to CffFont, which reads from the stream's current position.
            this.font = new CffFont(stream);
        }

        /// <summary>
        ///     Performs the subsetting of a specified collection of glyphs.
        /// </summary>
        public void KeepGlyphs(List<Int32> glyphs, IFontInfo fontInfo)
        {
            // Works on the same CffFont that Save writes, so any change it makes shows up in the
            // next Save.
            this.font.Subset(glyphs, fontInfo);
        }

        #region Deserialized fields access.

        /// <summary>
        ///     Gets the value representing glyphs used in a font.
        /// </summary>
        [SinceVersion]
        public CffFont Subset
        {
            get { return this.font; }
        }

        #endregion

        /// <summary>
        ///     Saves this table to <paramref name="stream"/>.
        /// </summary>
        public void Save(Stream stream, IFontInfo fontInfo)
        {
            this.font.Save(stream);
        }

		public double Version {
			get {
				// Always 0, whatever the font contains.
				return 0;
			}
		}
	}
}
