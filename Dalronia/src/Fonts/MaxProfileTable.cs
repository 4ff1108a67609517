/*
 * Reads and writes a maxp table in version 0.5, which carries only the glyph count, or version
 * 1.0, which adds thirteen USHORT limits. The version decides everything downstream: the
 * constructor fills the limits only for 1.0, every limit getter returns -1 for any other version,
 * and Save writes the limits only for 1.0. Changing Version after construction therefore switches
 * which fields the getters expose and Save emits, while the stored limit values stay as they are.
 */
using System;
using System.IO;

namespace Dalronia.Fonts
{
    class MaxProfileTable : IFontWriter
    {
        private double version;
        private int glyphCount;
        private int maxPoints;
        private int maxContours;
        private int maxCompositePoints;
        private int maxCompositeContours;
        private int maxZones;
        private int maxTwilightPoints;
        private int maxStorage;
        private int maxFunctionDefs;
        private int maxInstructionDefs;
        private int maxStackElements;
        private int maxSizeOfInstructions;
        private int maxComponentElements;
        private int maxComponentDepth;
        /// <summary>
        /// Leaves version at 0, so until Version is set to 1.0 every limit getter returns -1, and
        /// Save writes only the version and glyph count.
        /// </summary>
        public MaxProfileTable()
        {
        }
        public MaxProfileTable(Stream stream)
        {
            // A 32-byte block is read whatever the version. The header is a 4-byte Fixed version
            // and a 2-byte glyph count, and a 1.0 table fills the remaining 26 bytes with thirteen
            // USHORTs at even offsets 6 to 30.
            byte[] us = new byte[32];
            stream.Read(us, 0, 32);
            version = BigEndianReader.ReadFixed(us);
            if (version != 1.0 && version != 0.5)
            {
                throw new Exception("Unknown MAXP table format");
            }
            // The glyph count sits at offset 4, right after the 4-byte version, in both versions.
            glyphCount = (int)BigEndianReader.ReadUInt16(us, 4);
            if (version == 1.0)
            {
                maxPoints = (int)BigEndianReader.ReadUInt16(us, 6);
                maxContours = (int)BigEndianReader.ReadUInt16(us, 8);
                maxCompositePoints = (int)BigEndianReader.ReadUInt16(us, 10);
                maxCompositeContours = (int)BigEndianReader.ReadUInt16(us, 12);
                maxZones = (int)BigEndianReader.ReadUInt16(us, 14);
                maxTwilightPoints = (int)BigEndianReader.ReadUInt16(us, 16);
                maxStorage = (int)BigEndianReader.ReadUInt16(us, 18);
                maxFunctionDefs = (int)BigEndianReader.ReadUInt16(us, 20);
                maxInstructionDefs = (int)BigEndianReader.ReadUInt16(us, 22);
                maxStackElements = (int)BigEndianReader.ReadUInt16(us, 24);
                maxSizeOfInstructions = (int)BigEndianReader.ReadUInt16(us, 26);
                maxComponentElements = (int)BigEndianReader.ReadUInt16(us, 28);
                maxComponentDepth = (int)BigEndianReader.ReadUInt16(us, 30);
            }
        }


        /// <summary>
        /// Same effect as the GlyphCount setter; the new value is what Save writes.
        /// </summary>
        public void SetGlyphCount(int count)
        {
            glyphCount = count;
        }

        /// <summary>
        /// Setting Version also changes what the limit getters return and whether Save writes the
        /// limits.
        /// </summary>
        [SinceVersion]
        public double Version { get { return (version); } set { version = value; } }
        //Set to 0x00005000 for version 0.5
        // and 0x00010000 for version 1.0. 
        [SinceVersion]
        public int GlyphCount { get { return (glyphCount); } set { glyphCount = value; } }

        /// <summary>
        /// Returns -1 as a marker when the table is not version 1.0, even if a value was set; the
        /// setter stores its value regardless of version.
        /// </summary>
        [SinceVersion(1.0)]
        public int MaxPoints { get { if (version != 1.0) return -1; return (maxPoints); } set { maxPoints = value; } }
        [SinceVersion(1.0)]
        public int MaxContours { get { if (version != 1.0) return -1; return (maxContours); } set { maxContours = value; } }

        [SinceVersion(1.0)]
        public int MaxCompositePoints { get { if (version != 1.0) return -1; return (maxCompositePoints); } set { maxCompositePoints = value; } }
        [SinceVersion(1.0)]
        public int MaxCompositeContours { get { if (version != 1.0) return -1; return (maxCompositeContours); } set { maxCompositeContours = value; } }

        [SinceVersion(1.0)]
        public int MaxZones { get { if (version != 1.0) return -1; return (maxZones); } set { maxZones = value; } }
        [SinceVersion(1.0)]
        public int MaxTwilightPoints { get { if (version != 1.0) return -1; return (maxTwilightPoints); } set { maxTwilightPoints = value; } }

        [SinceVersion(1.0)]
        public int MaxStorage { get { if (version != 1.0) return -1; return (maxStorage); } set { maxStorage = value; } }
        [SinceVersion(1.0)]
        public int MaxFunctionDefs { get { if (version != 1.0) return -1; return (maxFunctionDefs); } set { maxFunctionDefs = value; } }

        [SinceVersion(1.0)]
        public int MaxInstructionDefs { get { if (version != 1.0) return -1; return (maxInstructionDefs); } set { maxInstructionDefs = value; } }
        [SinceVersion(1.0)]
        public int MaxStackElements { get { if (version != 1.0) return -1; return (maxStackElements); } set { maxStackElements = value; } }

        [SinceVersion(1.0)]
        public int MaxSizeOfInstructions { get { if (version != 1.0) return -1; return (maxSizeOfInstructions); } set { maxSizeOfInstructions = value; } }
        [SinceVersion(1.0)]
        public int MaxComponentElements { get { if (version != 1.0) return -1; return (maxComponentElements); } set { maxComponentElements = value; } }
        [SinceVersion(1.0)]
        public int MaxComponentDepth { get { if (version != 1.0) return -1; return (maxComponentDepth); } set { maxComponentDepth = value; } }

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            // version is narrowed to float for WriteFixed; 1.0 and 0.5 are exactly representable
            // in float, so narrowing loses nothing for them.
            BigEndianWriter.WriteFixed(stream, (float)version);
            BigEndianWriter.WriteUInt16(stream, (uint)glyphCount);
            // Without 1.0 the table ends after 6 bytes; with it, 13 more USHORTs make 32 bytes,
            // matching the block the constructor reads.
            if (version == 1.0)
            {
                BigEndianWriter.WriteUInt16(stream, (uint)maxPoints);
                BigEndianWriter.WriteUInt16(stream, (uint)maxContours);
                BigEndianWriter.WriteUInt16(stream, (uint)maxCompositePoints);
                BigEndianWriter.WriteUInt16(stream, (uint)maxCompositeContours);
                BigEndianWriter.WriteUInt16(stream, (uint)maxZones);
                BigEndianWriter.WriteUInt16(stream, (uint)maxTwilightPoints);
                BigEndianWriter.WriteUInt16(stream, (uint)maxStorage);
                BigEndianWriter.WriteUInt16(stream, (uint)maxFunctionDefs);
                BigEndianWriter.WriteUInt16(stream, (uint)maxInstructionDefs);
                BigEndianWriter.WriteUInt16(stream, (uint)maxStackElements);
                BigEndianWriter.WriteUInt16(stream, (uint)maxSizeOfInstructions);
                BigEndianWriter.WriteUInt16(stream, (uint)maxComponentElements);
                BigEndianWriter.WriteUInt16(stream, (uint)maxComponentDepth);
            }
        }
    }
}
