using System;
using System.Collections.Generic;
using System.IO;

namespace Dalronia.Fonts
{
    /// <summary>
    ///     A class that represents the OS/2 table. 
    /// </summary>
    class FontHeader : IFontWriter
    {
        /// <summary>
        /// Fields are read by the constructor and written by Save in the same order; version
        /// decides whether the two blocks after maxContours exist at all.
        /// </summary>
        private double version;
        private int fontRevision;

        private int unitsPerEm;
        private int macStyle;
        private EmbeddingPermissions format;

        /// <summary>
        /// MinX through MinRightBearing map directly onto Metric1..Metric10 of this value, in that
        /// order.
        /// </summary>
        private FontHeaderData metrics = default(FontHeaderData);

        private int lowestRecPpem;

        private PanoseData signature;

        /// <summary>
        /// Must hold at least four entries: Save writes indices 0 to 3, so a shorter array assigned
        /// through Checksums makes Save throw.
        /// </summary>
        private uint[] checksums = new uint[4];

        private VendorInfo vendor;
        private int glyphCount;
        private int maxPoints;
        private int maxContours;

        private int maxTwilightPoints;
        private int maxStorage;
        private int maxFunctionDefs;
        private int maxInstructionDefs;
        private int maxStackElements;
        /// <summary>
        /// Must hold at least two entries whenever version is not 0, because Save then writes
        /// indices 0 and 1.
        /// </summary>
        private uint[] extraChecksums = new uint[2];

        private int maxCompositePoints;
        private int maxCompositeContours;
        private int maxZones;
        private int maxStorageSlots;
        private int maxDepth;

        /// <summary>
        ///     Initializes a new instance of the <see cref="FontHeader"/> class from <paramref name="stream"/>.
        /// </summary>
        public FontHeader(Stream stream)
        {
            // The first read fills 32 bytes: sixteen 2-byte fields at even offsets 0x00 to 0x1E.
            Byte[] pabData = new Byte[34];

            stream.Read(pabData, 0x00, 32);

            // Version is a whole 16-bit number stored as a double, so the 0 and 1 checks below
            // compare exact values; bytes 00 01 give 1.0.
            this.version             = (int)BigEndianReader.ReadUInt16(pabData, 0x00);
            this.fontRevision          = BigEndianReader.ReadInt16(pabData, 0x02);
            this.unitsPerEm = (int)BigEndianReader.ReadUInt16(pabData, 0x04);
            this.macStyle = (int)BigEndianReader.ReadUInt16(pabData, 0x06);
            // The flags are read as signed 16 bits, and Save writes Format.Flags back in the same
            // slot.
            this.format   = new EmbeddingPermissions(BigEndianReader.ReadInt16(pabData, 0x08));

            // Metric1..Metric10 correspond to MinX, MinY, MaxX, MaxY, Ascender, Descender,
            // LineGap, AdvanceWidthMax, MinLeftBearing and MinRightBearing.
            this.metrics.Metric1 = BigEndianReader.ReadInt16(pabData, 0x0A);
            this.metrics.Metric2 = BigEndianReader.ReadInt16(pabData, 0x0C);
            this.metrics.Metric3 = BigEndianReader.ReadInt16(pabData, 0x0E);
            this.metrics.Metric4 = BigEndianReader.ReadInt16(pabData, 0x10);
            this.metrics.Metric5 = BigEndianReader.ReadInt16(pabData, 0x12);
            this.metrics.Metric6 = BigEndianReader.ReadInt16(pabData, 0x14);
            this.metrics.Metric7 = BigEndianReader.ReadInt16(pabData, 0x16);
            this.metrics.Metric8 = BigEndianReader.ReadInt16(pabData, 0x18);
            this.metrics.Metric9 = BigEndianReader.ReadInt16(pabData, 0x1A);
            this.metrics.Metric10 = BigEndianReader.ReadInt16(pabData, 0x1C);

            this.lowestRecPpem = BigEndianReader.ReadInt16(pabData, 0x1E);

            // A fixed 10-byte block; Save writes exactly 10 bytes from Signature, so its value
            // must supply at least that many.
            Byte[] signatureData = new Byte[10];

            stream.Read(signatureData, 0x00, 10);

            this.signature = new PanoseData(signatureData);

            // Reuses the 34-byte buffer; only bytes 0 to 15 are refilled and only those are
            // decoded.
            stream.Read(pabData, 0x00, 16);
            this.checksums[0] = BigEndianReader.ReadUInt32(pabData, 0x00);
            this.checksums[1] = BigEndianReader.ReadUInt32(pabData, 0x04);
            this.checksums[2] = BigEndianReader.ReadUInt32(pabData, 0x08);
            this.checksums[3] = BigEndianReader.ReadUInt32(pabData, 0x0C);

            // A fresh array is required because VendorInfo keeps the reference it receives;
            // refilling a shared buffer would change the vendor bytes later written by Save.
            pabData = new Byte[4];

            stream.Read(pabData, 0x00, 4);
            this.vendor = new VendorInfo(pabData);

            // The tail is 34 bytes: three 2-byte counts (6), five 2-byte limits (10), two 4-byte
            // checksums (8) and five 2-byte composite limits (10). All 34 are consumed whatever
            // the version.
            pabData = new Byte[34];
            stream.Read(pabData, 0x00, 34);
            this.glyphCount = (int)BigEndianReader.ReadUInt16(pabData, 0x00);
            this.maxPoints = (int)BigEndianReader.ReadUInt16(pabData, 0x02);
            this.maxContours = (int)BigEndianReader.ReadUInt16(pabData, 0x04);

            // Version 0 stops after the three counts; every later field keeps its default of 0.
            if (this.version == 0.0d)
                return;

            this.maxTwilightPoints = BigEndianReader.ReadInt16(pabData, 0x06);
            this.maxStorage = BigEndianReader.ReadInt16(pabData, 0x08);
            this.maxFunctionDefs = BigEndianReader.ReadInt16(pabData, 0x0A);
            this.maxInstructionDefs = BigEndianReader.ReadInt16(pabData, 0x0C);
            this.maxStackElements = BigEndianReader.ReadInt16(pabData, 0x0E);
            this.extraChecksums[0] = BigEndianReader.ReadUInt32(pabData, 0x10);
            this.extraChecksums[1] = BigEndianReader.ReadUInt32(pabData, 0x14);

            // Version 1 stops before the composite block; any version other than 0 or 1 decodes it
            // too.
            if (this.version == 1.0d)
                return;

            this.maxCompositePoints = BigEndianReader.ReadInt16(pabData, 0x18);
            this.maxCompositeContours = BigEndianReader.ReadInt16(pabData, 0x1A);
            this.maxZones = BigEndianReader.ReadInt16(pabData, 0x1C);
            this.maxStorageSlots = BigEndianReader.ReadInt16(pabData, 0x1E);
            this.maxDepth = BigEndianReader.ReadInt16(pabData, 0x20);
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="FontHeader"/> class.
        /// </summary>
        public FontHeader()
        {
        }

        #region Some combined fields.

        /// <summary>
        ///     Gets or sets the value representing font box of a font.
        /// </summary>
        public FontHeaderData Metrics
        {
            get { return this.metrics; }
            set { this.metrics = value; }
        }

        #endregion

        #region Serialized fields access.

        /// <summary>
        ///     Gets or sets the value representing font version.
        /// </summary>
        [SinceVersion]
        public double Version
        {
            get { return this.version; }
            set { this.version = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing revision of a font.
        /// </summary>
        [SinceVersion]
        public int FontRevision
        {
            get { return this.fontRevision; }
            set { this.fontRevision = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing unit per em.
        /// </summary>
        [SinceVersion]
        public Int32 UnitsPerEm
        {
            get { return this.unitsPerEm; }
            set { this.unitsPerEm = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the style of a font.
        /// </summary>
        [SinceVersion]
        public int MacStyle
        {
            get { return this.macStyle; }
            set { this.macStyle = value; }
        }

        /// <summary>
        ///     Gets or sets the flags.
        /// </summary>
        [SinceVersion]
        public EmbeddingPermissions Format
        {
            get { return this.format; }
            set { this.format = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing min x coordinate of all glyphs.
        /// </summary>
        [SinceVersion]
        public int MinX
        {
            get { return this.metrics.Metric1; }
            set { this.metrics.Metric1 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing min y coordinate of all glyphs.
        /// </summary>
        [SinceVersion]
        public int MinY
        {
            get { return this.metrics.Metric2; }
            set { this.metrics.Metric2 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing max x coordinate of all glyphs.
        /// </summary>
        [SinceVersion]
        public int MaxX
        {
            get { return this.metrics.Metric3; }
            set { this.metrics.Metric3 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing max y coordinate of all glyphs.
        /// </summary>
        [SinceVersion]
        public int MaxY
        {
            get { return this.metrics.Metric4; }
            set { this.metrics.Metric4 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the ascender.
        /// </summary>
        [SinceVersion]
        public int Ascender
        {
            get { return this.metrics.Metric5; }
            set { this.metrics.Metric5 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the descender. 
        /// </summary>
        [SinceVersion]
        public int Descender
        {
            get { return this.metrics.Metric6; }
            set { this.metrics.Metric6 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the line gap.
        /// </summary>
        [SinceVersion]
        public int LineGap
        {
            get { return this.metrics.Metric7; }
            set { this.metrics.Metric7 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the maximal advance width.
        /// </summary>
        [SinceVersion]
        public int AdvanceWidthMax
        {
            get { return this.metrics.Metric8; }
            set { this.metrics.Metric8 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the minimal left side bearing.
        /// </summary>
        [SinceVersion]
        public int MinLeftBearing
        {
            get { return this.metrics.Metric9; }
            set { this.metrics.Metric9 = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the minimal right side bearing.
        /// </summary>
        [SinceVersion]
        public int MinRightBearing
        {
            get { return this.metrics.Metric10; }
            set { this.metrics.Metric10 = value; }
        }

        /// <summary>
        ///     Gets or sets lowest recommended pixels per em.
        /// </summary>
        [SinceVersion]
        public int LowestRecPpem
        {
            get { return this.lowestRecPpem; }
            set { this.lowestRecPpem = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the signature of a font.
        /// </summary>
        [SinceVersion]
        public PanoseData Signature
        {
            get { return this.signature; }
            set { this.signature = value; }
        }

        /// <summary>
        ///     Gets or sets the checksums.
        /// </summary>
        [SinceVersion]
        public uint[] Checksums
        {
            get { return this.checksums; }
            set { this.checksums = value; }
        }

        /// <summary>
        ///     Gets the name for the font vendor.
        /// </summary>
        [SinceVersion]
        public FontHeader.VendorInfo Vendor
        {
            get { return this.vendor; }
            set { this.vendor = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the number of glyphs.
        /// </summary>
        [SinceVersion]
        public int GlyphCount
        {
            get { return this.glyphCount; }
            set { this.glyphCount = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the maximal number of points.
        /// </summary>
        [SinceVersion]
        public int MaxPoints
        {
            get { return this.maxPoints; }
            set { this.maxPoints = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the maximal number of contours.
        /// </summary>
        [SinceVersion]
        public int MaxContours
        {
            get { return this.maxContours; }
            set { this.maxContours = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the maximal number of twilight points. 
        /// </summary>
        [SinceVersion(1)]
        public int MaxTwilightPoints
        {
            // For version 0 the getter reports -1 instead of the stored value; the setter stores
            // unconditionally, so a value set while version is 0 appears once version is raised.
            get { return (this.version > 0.0d) ? this.maxTwilightPoints : -1; }
            set { this.maxTwilightPoints = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the maximal storage.
        /// </summary>
        [SinceVersion(1)]
        public int MaxStorage
        {
            get { return (this.version > 0.0d) ? this.maxStorage : -1; }
            set { this.maxStorage = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the maximal number of function definitions.
        /// </summary>
        [SinceVersion(1)]
        public int MaxFunctionDefs
        {
            get { return (this.version > 0.0d) ? this.maxFunctionDefs : -1; }
            set { this.maxFunctionDefs = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the maximal number of instruction definitions.
        /// </summary>
        [SinceVersion(1)]
        public int MaxInstructionDefs
        {
            get { return (this.version > 0.0d) ? this.maxInstructionDefs : -1; }
            set { this.maxInstructionDefs = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the maximal number of stack elements.
        /// </summary>
        [SinceVersion(1)]
        public int MaxStackElements
        {
            get { return (this.version > 0.0d) ? this.maxStackElements : -1; }
            set { this.maxStackElements = value; }
        }

        /// <summary>
        ///     Gets or sets the extra checksums.
        /// </summary>
        [SinceVersion(1)]
        public uint[] ExtraChecksums
        {
            // Version 0 yields null here, not the array, so callers must check before indexing.
            get { return (this.version > 0.0d) ? this.extraChecksums : null; }
            set { this.extraChecksums = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the maximal number of composite points.
        /// </summary>
        [SinceVersion(2)]
        public int MaxCompositePoints
        {
            // Only a version of exactly 2 exposes this value; 1, 3 or any other version yields -1.
            get { return (this.version == 2.0d) ? this.maxCompositePoints : -1; }
            set { this.maxCompositePoints = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the maximal number of composite contours.
        /// </summary>
        [SinceVersion(2)]
        public int MaxCompositeContours
        {
            get { return (this.version == 2.0d) ? this.maxCompositeContours : -1; }
            set { this.maxCompositeContours = value; }
        }

        /// <summary>
        ///     Gets or sets the value representing the maximal number of zones.
        /// </summary>
        [SinceVersion(2)]
        public int MaxZones 
        {
            get { return (this.version == 2.0d) ? this.maxZones : -1; }
            set { this.maxZones = value; }
        }

        /// <summary>
        ///     Gets the value representing the maximal number of storage slots.
        /// </summary>
        [SinceVersion(2)]
        public int MaxStorageSlots
        {
            get { return (this.version == 2.0d) ? this.maxStorageSlots : -1; }
            set { this.maxStorageSlots = value; }
        }

        /// <summary>
        ///     Gets the value representing the maximal depth.
        /// </summary>
        [SinceVersion(2)]
        public int MaxDepth
        {
            get { return (this.version == 2.0d) ? this.maxDepth : -1; }
            set { this.maxDepth = value; }
        }

        #endregion

        /// <summary>
        ///     Saves the table to <paramref name="stream"/>.
        /// </summary>
        public void Save(Stream stream, IFontInfo fontInfo)
        {
            // Save mirrors the constructor order. The double is truncated to an integer, so 1.5 is
            // written as 1.
            BigEndianWriter.WriteUInt16(stream, (UInt32)this.version);
            BigEndianWriter.WriteInt16(stream, this.fontRevision);
            BigEndianWriter.WriteUInt16(stream, (UInt32)this.unitsPerEm);
            BigEndianWriter.WriteUInt16(stream, (UInt32)this.macStyle);
            BigEndianWriter.WriteInt16(stream, this.format.Flags);

            BigEndianWriter.WriteInt16(stream, this.metrics.Metric1);
            BigEndianWriter.WriteInt16(stream, this.metrics.Metric2);
            BigEndianWriter.WriteInt16(stream, this.metrics.Metric3);
            BigEndianWriter.WriteInt16(stream, this.metrics.Metric4);
            BigEndianWriter.WriteInt16(stream, this.metrics.Metric5);
            BigEndianWriter.WriteInt16(stream, this.metrics.Metric6);
            BigEndianWriter.WriteInt16(stream, this.metrics.Metric7);
            BigEndianWriter.WriteInt16(stream, this.metrics.Metric8);
            BigEndianWriter.WriteInt16(stream, this.metrics.Metric9);
            BigEndianWriter.WriteInt16(stream, this.metrics.Metric10);

            BigEndianWriter.WriteInt16(stream, this.lowestRecPpem);

            // Takes the first 10 bytes of GetValue(); a shorter result makes Write throw.
            stream.Write(this.signature.GetValue(), 0, 10);

            BigEndianWriter.WriteUInt32(stream, this.checksums[0]);
            BigEndianWriter.WriteUInt32(stream, this.checksums[1]);
            BigEndianWriter.WriteUInt32(stream, this.checksums[2]);
            BigEndianWriter.WriteUInt32(stream, this.checksums[3]);

            // vendorBytes must hold at least 4 bytes, or Write throws.
            stream.Write(this.vendor.vendorBytes, 0, 4);

            BigEndianWriter.WriteUInt16(stream, (UInt32)this.glyphCount);
            BigEndianWriter.WriteUInt16(stream, (UInt32)this.maxPoints);
            BigEndianWriter.WriteUInt16(stream, (UInt32)this.maxContours);

            // Version 0 ends here after 68 bytes: 32 + 10 + 16 + 4 + 6.
            if (this.version == 0.0)
                return;
  
            BigEndianWriter.WriteInt16(stream, this.maxTwilightPoints);
            BigEndianWriter.WriteInt16(stream, this.maxStorage);
            BigEndianWriter.WriteInt16(stream, this.maxFunctionDefs);
            BigEndianWriter.WriteInt16(stream, this.maxInstructionDefs);
            BigEndianWriter.WriteInt16(stream, this.maxStackElements);

            BigEndianWriter.WriteUInt32(stream, this.extraChecksums[0]);
            BigEndianWriter.WriteUInt32(stream, this.extraChecksums[1]);

            // Version 1 ends after 86 bytes, the earlier 68 plus 10 limits and 8 checksum bytes;
            // any other non-zero version adds 10 more, for 96.
            if (this.version == 1.0)
                return;

            BigEndianWriter.WriteInt16(stream, this.maxCompositePoints);
            BigEndianWriter.WriteInt16(stream, this.maxCompositeContours);
            BigEndianWriter.WriteInt16(stream, this.maxZones);
            BigEndianWriter.WriteInt16(stream, this.maxStorageSlots);
            BigEndianWriter.WriteInt16(stream, this.maxDepth);
        }

        /// <summary>
        ///     Represents vendors of the font.
        /// </summary>
        public class VendorInfo
        {
            /// <summary>
            ///     An array of 4 bytes.
            /// </summary>           
            public Byte[] vendorBytes;

            /// <summary>
            ///     The name of the vendor.
            /// </summary>
            public string vendorName;

            /// <summary>
            /// Three-character keys are only reachable through the fallback in LookupVendor, which
            /// tries the first four bytes and then the first three.
            /// </summary>
            private static Dictionary<String, String> vendorNames;

            /// <summary>
            /// Runs once before the first use of VendorInfo, so the lookup table is filled before
            /// any constructor calls LookupVendor.
            /// </summary>
            static VendorInfo()
            {
                vendorNames                    = new Dictionary<string, string>();
                vendorNames["ACG "]         = "AGFA Compugraphic";
                vendorNames["Adbe"]         = "Adobe";
                vendorNames["Appl"]         = "Apple";
                vendorNames["Alts"]         = "Altsys";
                vendorNames["B? "]          = "Bigelow & Holmes";
                vendorNames["Bert"]         = "Berthold";
                vendorNames["Bits"]         = "Bitstream";
                vendorNames["DTC "]         = "Digital Typeface Corp.";
                vendorNames["HP "]          = "Hewlett-Packard";
                vendorNames["IBM "]         = "IBM";
                vendorNames["KATF"]         = "Kingsley/ATF";
                vendorNames["Lans"]         = "Lanston Type Co., Ltd.";
                vendorNames["LETR"]         = "Letraset";
                vendorNames["Lino"]         = "Linotype";
                vendorNames["Mono"]         = "Monotype";
                vendorNames["MS "]          = "Microsoft";
                vendorNames["QMSI"]         = "QMS/Imagen";
                vendorNames["URW "]         = "URW";
                vendorNames["ZSFT"]         = "ZSoft";
            }

            /// <summary>
            ///     Initializes a new instance of the <see cref="VendorInfo"/> class from array of <see cref="Byte"/>(s) that source of this <see cref="VendorInfo"/> instance.
            /// </summary>
            public VendorInfo(Byte[] bytes)
            {
                // Stores the caller's array itself; Save later writes from this same array.
                this.vendorBytes = bytes;

                this.vendorName = LookupVendor(bytes);
                // After construction vendorName is never null; an unmatched tag gets the
                // placeholder text.
                if (this.vendorName == null)
                    this.vendorName = "[ unknown ]";
            }

            private static string LookupVendor(Byte[] bytes)
            {
                String name         = null;
                // An exact four-byte match takes priority over the shorter fallback below.
                String key           = CommonUtilities.BytesToString(bytes, 0, 4);

                if (VendorInfo.vendorNames.TryGetValue(key, out name))
                    return name;

                key = CommonUtilities.BytesToString(bytes, 0, 3);
                // On a miss TryGetValue sets name to null, which the constructor replaces with the
                // placeholder.
                VendorInfo.vendorNames.TryGetValue(key, out name);

                return name;
            }
        }
    }
}
