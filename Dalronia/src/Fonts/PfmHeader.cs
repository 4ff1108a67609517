using System;
using System.IO;

namespace Dalronia.Fonts
{
    /// <summary>
    ///     A class that represents the PCLT table.
    /// </summary>
    class PfmHeader : IFontWriter
    {
        /// <summary>
        /// Every value comes from the stream, and no property has a setter, so Save writes back
        /// what was read, in the order it was read.
        /// </summary>
        private double version;

        private int fileSize;

        private int verticalResolution;
        private int xHeight;
        private int style;
        private int averageWidth;

        private int capHeight;
        private int maxWidth;

        private string faceName;
        private string deviceName;
        private string characterSet;

        private int kerningFlag;
        private int extendedFlag;

        private int italicFlag;
        private int codeFlags;

        /// <summary>
        ///     Initializes new instance of the <see cref="PfmHeader"/> class from source binary data of the table.
        /// </summary>
        public PfmHeader(Stream stream)
        {
            // 0x36 is 54 bytes: 4 + 4, then six 2-byte fields (12), then strings of 16, 8 and 6
            // bytes, then four single bytes.
            byte[] data = new byte[0x36];

            stream.Read(data, 0x00, 0x36);

            // ReadFixed takes the first four bytes, because the next field starts at 0x04.
            this.version         = BigEndianReader.ReadFixed(data);
            this.fileSize      = (int)BigEndianReader.ReadUInt32(data, 0x04);
            this.verticalResolution = (int)BigEndianReader.ReadUInt16(data, 0x08);
            this.xHeight = (int)BigEndianReader.ReadUInt16(data, 0x0A);
            this.style = (int)BigEndianReader.ReadUInt16(data, 0x0C);
            this.averageWidth = (int)BigEndianReader.ReadUInt16(data, 0x0E);
            this.capHeight = (int)BigEndianReader.ReadUInt16(data, 0x10);
            this.maxWidth = (int)BigEndianReader.ReadUInt16(data, 0x12);

            // The three strings sit at fixed widths: 16 bytes at 0x14, 8 at 0x24 and 6 at 0x2C.
            this.faceName     = CommonUtilities.BytesToString(data, 0x14, 0x10);
            this.deviceName     = CommonUtilities.BytesToString(data, 0x24, 0x08);
            this.characterSet        = CommonUtilities.BytesToString(data, 0x2C, 0x06);

            // These two bytes are read as signed values from -128 to 127; the two after them are
            // read unsigned, 0 to 255.
            this.kerningFlag = BigEndianReader.ReadSByte(data, 0x32);
            this.extendedFlag = BigEndianReader.ReadSByte(data, 0x33);

            this.italicFlag = data[0x34];
            this.codeFlags    = data[0x35];
        }

        #region Serialized fields.

        /// <summary>
        ///     Gets the <see cref="System.Double"/> value representing version of the table.
        /// </summary>
        [SinceVersion]
        public double Version
        {
            get { return this.version; }
        }

        /// <summary>
        ///     Gets the value representing the file size.
        /// </summary>
        [SinceVersion]
        public Int32 FileSize
        {
            get { return this.fileSize; }
        }

        /// <summary>
        ///     Gets the value representing the vertical resolution.
        /// </summary>
        [SinceVersion]
        public Int32 VerticalResolution
        {
            get { return this.verticalResolution; }
        }

        /// <summary>
        ///     Gets the value representing a typical height of the lowercase letter 'x'.
        /// </summary>
        [SinceVersion]
        public Int32 XHeight
        {
            get { return this.xHeight; }
        }

        /// <summary>
        ///     Gets the value representing a descriptive information representing style of the font.
        /// </summary>
        [SinceVersion]
        public Int32 Style
        {
            get { return this.style; }
        }

        /// <summary>
        ///     Gets the value representing the average width.
        /// </summary>
        [SinceVersion]
        public Int32 AverageWidth
        {
            get { return this.averageWidth; }
        }

        /// <summary>
        ///     Gets the value representing a typical height of top of the capital letters.
        /// </summary>
        [SinceVersion]
        public Int32 CapHeight
        {
            get { return this.capHeight; }
        }

        /// <summary>
        ///     Gets the value representing the maximal width. 
        /// </summary>
        [SinceVersion]
        public Int32 MaxWidth
        {
            get { return this.maxWidth; }
        }

        /// <summary>
        ///     Gets the value representing the face name.
        /// </summary>
        [SinceVersion]
        public string FaceName
        {
            get { return this.faceName; }
        }

        /// <summary>
        ///     Gets the value representing the device name.
        /// </summary>
        [SinceVersion]
        public string DeviceName
        {
            get { return this.deviceName; }
        }

        /// <summary>
        ///     Gets the value representing the character set.
        /// </summary>
        [SinceVersion]
        public string CharacterSet
        {
            get { return this.characterSet; }
        }

        /// <summary>
        ///     Gets the value representing the kerning flag.
        /// </summary>
        [SinceVersion]
        public Int32 KerningFlag
        {
            get { return this.kerningFlag; }
        }

        /// <summary>
        ///     Gets the value representing the extended flag.
        /// </summary>
        [SinceVersion]
        public Int32 ExtendedFlag
        {
            get { return this.extendedFlag; }
        }

        /// <summary>
        /// Holds the unsigned byte at 0x34, from 0 to 255.
        /// </summary>
        [SinceVersion]
        public Int32 ItalicFlag
        {
            get { return this.italicFlag; }
        }

        /// <summary>
        ///     Gets the value representing the code flags.
        /// </summary>
        [SinceVersion]
        public Int32 CodeFlags
        {
            get { return this.codeFlags; }
        }

        #endregion

        /// <summary>
        ///     Saves the table to <paramref name="stream"/>.
        /// </summary>
        public void Save(Stream stream, IFontInfo fontInfo)
        {
            BigEndianWriter.WriteFixed(stream, this.version);
            BigEndianWriter.WriteUInt32(stream, (UInt32)this.fileSize);
            BigEndianWriter.WriteUInt16(stream, (UInt32)this.verticalResolution);
            BigEndianWriter.WriteUInt16(stream, (UInt32)this.xHeight);
            BigEndianWriter.WriteUInt16(stream, (UInt32)this.style);
            BigEndianWriter.WriteUInt16(stream, (UInt32)this.averageWidth);
            BigEndianWriter.WriteUInt16(stream, (UInt32)this.capHeight);

            BigEndianWriter.WriteUInt16(stream, (UInt32)this.maxWidth);

            // The record stays 54 bytes only if StringToBytes gives back 16, 8 and 6 bytes for
            // these three strings.
            Byte[] data = CommonUtilities.StringToBytes(this.faceName);
            stream.Write(data, 0, data.Length);

            data = CommonUtilities.StringToBytes(this.deviceName);
            stream.Write(data, 0, data.Length);

            data = CommonUtilities.StringToBytes(this.characterSet);
            stream.Write(data, 0, data.Length);

            // Written as single bytes, matching the signed bytes read at 0x32 and 0x33.
            BigEndianWriter.WriteInt8(stream, this.kerningFlag);
            BigEndianWriter.WriteInt8(stream, this.extendedFlag);

            // The byte casts keep the low 8 bits; values read from single bytes (0 to 255) come
            // back unchanged.
            stream.WriteByte((Byte)this.italicFlag);
            stream.WriteByte((Byte)codeFlags);
        }
    }
}
