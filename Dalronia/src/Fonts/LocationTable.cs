using System;
using System.Collections.Generic;
using System.IO;

namespace Dalronia.Fonts
{
    /// <summary>
    ///     Represents the table of offsets to glyphs in the font.
    /// </summary>
    /// <remarks>
    ///     Please refer to  http://developer.apple.com/textfonts/TTRefMan/RM06/Chap6loca.html 
    ///     for more information.
    /// </remarks>
    class LocationTable : IFontWriter
    {
        /// <summary>
        /// 0 selects 16-bit entries and 1 selects 32-bit entries; any other value makes both the
        /// constructor and Save skip the offsets entirely.
        /// </summary>
        private int offsetSize;

        /// <summary>
        ///     An array of 16 bits or 32 bits, it contains the offsets to the glyph data in a pointer.
        /// </summary>
        private List<Int32> offsets = new List<Int32>();

        /// <summary>
        ///     Initializes a new instance of the <see cref="LocationTable"/> class.
        /// </summary>
        public LocationTable()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="LocationTable"/> class from
        ///     an array of <see cref="Byte"/>s.
        /// </summary>
        public LocationTable(Stream stream, Int32 glyphCount, Int32 offsetSize)
        {
            this.offsetSize       = offsetSize;

            // Sized as 2 bytes per entry for size 0 and 4 for size 1, over glyphCount + 1 entries;
            // 3 glyphs need 8 or 16 bytes.
            Byte[]     pabData = new Byte[(2 * offsetSize + 2) * (glyphCount + 1)];

            switch (offsetSize)
            {
                case 0:

                    // glyphCount + 1 entries are read, so the final entry marks the end of the
                    // last glyph's data.
                    stream.Read(pabData, 0x00, 2 * (glyphCount + 1));

                    for (Int32 i = 0; i < glyphCount + 1; i++)
                        // The client class of Location tables need to know length of data blocks, so
                        // we aware of this fact and double the value.
                        this.offsets.Add((int)BigEndianReader.ReadUInt16(pabData, i * 2) * 2); 
                    break;

                case 1:

                    // In the long format every entry is a 32-bit byte offset kept as is; values
                    // above Int32.MaxValue turn negative in the cast to int.
                    stream.Read(pabData, 0x00, 4 * ( glyphCount + 1 )); 

                    for (Int32 i = 0; i < glyphCount + 1; i++)
                        this.offsets.Add((int)BigEndianReader.ReadUInt32(pabData, i * 4));
                    break;
            }
        }

        #region Deserialized fields access.

        /// <summary>
        ///     Gets the value representing wheter the format is short or long.
        /// </summary>
        [SinceVersion]
        public Int32 OffsetSize
        {
            get { return this.offsetSize; }
            set { this.offsetSize = value; }
        }

        /// <summary>
        ///     Gets or sets the array of bit or short values representing glyphs positions in internal pointer of a tabe.
        /// </summary>
        [SinceVersion]
        public List<Int32> Offsets
        {
            get { return this.offsets; }
            set { this.offsets = value; }
        }

        #endregion

        /// <summary>
        ///     Saves the 'loca' table to <paramref name="stream"/>.
        /// </summary>
        public void Save(Stream stream, IFontInfo fontInfo)
        {
            // Short entries are halved back into 16-bit form: stored 32 is written as 16, and an
            // odd stored offset loses its low bit.
            switch (this.OffsetSize)
            {
                case 0:

                    for (Int32 i = 0; i < this.offsets.Count; i++)
                        BigEndianWriter.WriteUInt16(stream, (UInt32)( this.offsets[i] / 2 ));
                    break;

                case 1:

                    for (Int32 i = 0; i < this.offsets.Count; i++)
                        BigEndianWriter.WriteUInt32(stream, (UInt32)this.offsets[i]);
                    break;
            }
        }

		public double Version {
			get {
				return 0;
			}
		}
	}
}
