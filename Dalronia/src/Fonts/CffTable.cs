using System;
using System.IO;

namespace Dalronia.Fonts
{
    /// <summary>
    ///     A class representing a table that holds raw font data.
    /// </summary>
    class CffTable : IFontWriter
    {
        private RawFontData font;

        /// <summary>
        ///     Initializes a new instance of the <see cref="CffTable"/> class with data
        ///     from a <see cref="Stream"/>.
        /// </summary>
        public CffTable(Stream stream)
        {
            // All of the stream's reported length becomes the table body, so pass a stream
            // positioned at and bounded to this table alone.
            Int32       length   = (int)stream.Length;
            Byte[]      pabData = new Byte[length];

            stream.Read(pabData, 0x00, length);

           this.font = new RawFontData(pabData);
        }

        #region Deserialized fields access.

        /// <summary>
        ///     Gets the value representing data.
        /// </summary>
        [SinceVersion]
        public RawFontData Font
        {
            get { return this.font; }
        }
        #endregion

        /// <summary>
        ///     Saves this table to <paramref name="stream"/>.
        /// </summary>
        public void Save(Stream stream, IFontInfo fontInfo)
        {
			// fontInfo plays no part; the held data alone decides what is written.
			this.font.Save(stream);
		}

		public double Version {
			get {
				// Reports 0 in every case.
				return 0;
			}
		}
	}
}
