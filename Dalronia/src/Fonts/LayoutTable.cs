/*
 * Parses a layout table held in one byte buffer. The script list becomes a map from script tag to
 * feature indices, and the feature list becomes a list of lookup indices per feature. The lookup
 * list gives a lookup type for each lookup, plus subtable offsets and coverage tables for types 1
 * and 4. Every offset is resolved against the same buffer, so a nested position is built by adding
 * its parent's start. Save writes the original buffer back untouched, so nothing gathered here
 * changes the output.
 */
namespace Dalronia.Fonts
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    internal class LayoutTable : IFontWriter
    {
        private double version;

        /// <summary>
        /// The complete table as read; Save writes exactly these bytes.
        /// </summary>
        private byte[] buffer;
        private Object gsub;
        private string[] featureTag;
        private int[] lookups;
        /// <summary>
        /// Maps each script tag to feature indices gathered from that script's default language
        /// system and from every other language system it has.
        /// </summary>
        private Dictionary<string, List<int>> ht_Features = new Dictionary<string, List<int>>();
        private List<List<int>> features = new List<List<int>>();
        private List<List<int>> featureLookups = new List<List<int>>();
        /// <summary>
        /// featureLookups and possibleSubs get exactly one entry per lookup, in lookup order, so
        /// index n in either list matches lookup n.
        /// </summary>
        private List<List<CoverageTable>> possibleSubs = new List<List<CoverageTable>>();

        public LayoutTable(Stream stream)
        {
            // The whole stream length is read, so the stream is expected to hold only this table
            // and to be positioned at its start.
            int length = (int)stream.Length;
            this.buffer = new byte[length];
            stream.Read(this.buffer, 0, length);
            this.version = BigEndianReader.ReadFixed(this.buffer, 0);
            // The header offsets at bytes 4, 6 and 8 locate the script, feature and lookup lists,
            // each relative to the start of the table.
            int offset = (int)BigEndianReader.ReadUInt16(this.buffer, 4);
            int featureListOffset = (int)BigEndianReader.ReadUInt16(this.buffer, 6);
            int lookupListOffset = (int)BigEndianReader.ReadUInt16(this.buffer, 8);
            int scriptCount = (int)BigEndianReader.ReadUInt16(this.buffer, offset);
            for (int i = 0; i < scriptCount; i++)
            {
                // Script records are 6 bytes, a 4-byte tag followed by a 2-byte offset, so record
                // i's offset sits at offset + 2 + 6i + 4, which is written below as offset + 6(i +
                // 1).
                string positionTag = System.Text.Encoding.ASCII.GetString(this.buffer, offset + 2 + (6 * i), 4);
                List<int> item = new List<int>();
                int scriptOffset = offset + (int)BigEndianReader.ReadUInt16(this.buffer, offset + (6 * (i + 1)));
                int defaultLangSysOffset = (int)BigEndianReader.ReadUInt16(this.buffer, scriptOffset);
                // A zero offset means the script has no default language system, so that part
                // contributes no indices.
                if (defaultLangSysOffset != 0)
                {
                    defaultLangSysOffset += scriptOffset;
                    int requiredFeature = (int)BigEndianReader.ReadUInt16(this.buffer, defaultLangSysOffset + 2);
                    // 0xFFFF marks the absence of a required feature, so it is not added.
                    if (requiredFeature != 0xffff)
                    {
                        item.Add(requiredFeature);
                    }

                    int featureIndexCount = (int)BigEndianReader.ReadUInt16(this.buffer, defaultLangSysOffset + 4);
                    for (int j = 0; j < featureIndexCount; j++)
                    {
                        item.Add((int)BigEndianReader.ReadUInt16(this.buffer, defaultLangSysOffset + 6 + (2 * j)));
                    }
                }

                int langSysCount = (int)BigEndianReader.ReadUInt16(this.buffer, scriptOffset + 2);
                int langSysIndex = 0;
                for (; langSysIndex < langSysCount; langSysIndex++)
                {
                    var strField = System.Text.Encoding.ASCII.GetString(this.buffer, scriptOffset + 4 + (6 * langSysIndex), 4);
                    // Language system records have the same 6-byte shape and start at scriptOffset
                    // + 4, so the offset field sits at scriptOffset + 2 + 6(index + 1).
                    int langSysOffset = scriptOffset + (int)BigEndianReader.ReadUInt16(this.buffer, scriptOffset + 2 + (6 * (langSysIndex + 1)));
                    int langRequiredFeature = (int)BigEndianReader.ReadUInt16(this.buffer, langSysOffset + 2);
                    int langFeatureCount = (int)BigEndianReader.ReadUInt16(this.buffer, langSysOffset + 4);
                    if (langRequiredFeature != 0xffff)
                    {
                        item.Add(langRequiredFeature);
                    }

                    for (int f = 0; f < langFeatureCount; f++)
                    {
                        int featureIndex = (int)BigEndianReader.ReadUInt16(this.buffer, langSysOffset + 6 + (2 * f));
                        // Duplicates are filtered only here. Required features and default indices
                        // are added without a check, so the list can repeat an index.
                        if (!item.Contains(featureIndex))
                        {
                            item.Add(featureIndex);
                        }
                    }
                }

                // Dictionary.Add throws if two script records share a tag.
                this.ht_Features.Add(positionTag, item);
            }

            int featureCount = (int)BigEndianReader.ReadUInt16(this.buffer, featureListOffset);
            this.featureTag = new string[featureCount];
            for (int k = 0; k < featureCount; k++)
            {
                this.featureTag[k] = System.Text.Encoding.ASCII.GetString(this.buffer, featureListOffset + 2 + (6 * k), 4);
                List<int> lookupIndexes = new List<int>();
                int featureOffset = featureListOffset + (int)BigEndianReader.ReadUInt16(this.buffer, featureListOffset + (6 * (k + 1)));
                int lookupIndexCount = (int)BigEndianReader.ReadUInt16(this.buffer, featureOffset + 2);
                for (int m = 0; m < lookupIndexCount; m++)
                {
                    lookupIndexes.Add((int)BigEndianReader.ReadUInt16(this.buffer, featureOffset + 4 + (2 * m)));
                }

                this.features.Add(lookupIndexes);
            }

            // Lookup offsets form a plain array of 2-byte entries after the count, hence the 2(n +
            // 1) position.
            int lookupCount = (int)BigEndianReader.ReadUInt16(this.buffer, lookupListOffset);
            this.lookups = new int[lookupCount];
            for (int n = 0; n < lookupCount; n++)
            {
                int lookupOffset = lookupListOffset + (int)BigEndianReader.ReadUInt16(this.buffer, lookupListOffset + (2 * (n + 1)));
                this.lookups[n] = (int)BigEndianReader.ReadUInt16(this.buffer, lookupOffset);
                // The lookup flag is read and discarded.
                BigEndianReader.ReadUInt16(this.buffer, lookupOffset + 2);
                int valueCount = (int)BigEndianReader.ReadUInt16(this.buffer, lookupOffset + 4);
                var subTableOffsets = new List<int>();
                var coverages = new List<CoverageTable>();
                // Types 1 and 4 are handled the same way, taking each subtable's coverage offset
                // from its bytes 2 and 3. Every other type leaves both lists empty.
                switch (this.lookups[n])
                {
                    case 1:
                        for (int s = 0; s < valueCount; s++)
                        {
                            int subTableOffset = (int)BigEndianReader.ReadUInt16(this.buffer, lookupOffset + 6 + (2 * s)) + lookupOffset;
                            subTableOffsets.Add(subTableOffset);
                            int coverageOffset = (int)BigEndianReader.ReadUInt16(this.buffer, subTableOffset + 2) + subTableOffset;
                            var coverage = new CoverageTable(this.buffer, coverageOffset);
                            coverages.Add(coverage);
                        }

                        break;

                    case 4:
                        for (int s = 0; s < valueCount; s++)
                        {
                            int subTableOffset = (int)BigEndianReader.ReadUInt16(this.buffer, lookupOffset + 6 + (2 * s)) + lookupOffset;
                            subTableOffsets.Add(subTableOffset);
                            int coverageOffset = (int)BigEndianReader.ReadUInt16(this.buffer, subTableOffset + 2) + subTableOffset;
                            var coverage = new CoverageTable(this.buffer, coverageOffset);
                            coverages.Add(coverage);
                        }

                        break;

                    case 5:
                        break;

                    case 6:
                        break;
                }

                this.featureLookups.Add(subTableOffsets);
                this.possibleSubs.Add(coverages);
            }
        }

        /// <summary>
        /// Holds whatever object a caller assigns; neither parsing nor Save uses it.
        /// </summary>
        public Object Tables
        {
            get => this.gsub;
            set => this.gsub = value;
        }

        public void Save(Stream stream, IFontInfo fontInfo)
        {
            stream.Write(this.buffer, 0, this.buffer.Length);
        }

        public double Version => this.version;
    }
}
