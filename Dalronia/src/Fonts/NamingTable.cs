using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
namespace Dalronia.Fonts
{
    class NamingTable : IFontWriter
    {
        private double format;
        private int storageOffset;
        private string copyright;
        private string versionString;
        private List<NameRecord> nameRecords = new List<NameRecord>();
        /// <summary>
        /// An empty string means not yet resolved; ResolveNames takes an empty fontName as its cue
        /// to recompute all three.
        /// </summary>
        private string fontName = "";
        private string fontFamily = "";
        private string postScriptName = "";
        public NamingTable(Stream stream)
        {
            format = BigEndianReader.ReadUInt16(stream);
            if (format != 0.0)
            {
                throw new Exception("Unknown NAME table format");
            }
            int recordCount = (int)BigEndianReader.ReadUInt16(stream);
            // storageOffset is added directly to stream positions below, so the stream must begin
            // at the first byte of this table.
            storageOffset = (int)BigEndianReader.ReadUInt16(stream);
            int nextRecordPosition, nLength, nOffset;
            // One 12-byte buffer is reused for every record: platform, encoding, language and name
            // id, then the string's length and its offset within storage.
            byte[] us = new byte[12];
            var encoding = System.Text.Encoding.Unicode;
            for (int i = 0; i < recordCount; i++)
            {
                NameRecord record = new NameRecord();
                stream.Read(us, 0, 12);
                record.PlatformId = (int)BigEndianReader.ReadUInt16(us);
                record.EncodingId = (int)BigEndianReader.ReadUInt16(us, 2);
                record.LanguageId = (int)BigEndianReader.ReadUInt16(us, 4);
                record.NameId = (NamingTable.NameId)((int)BigEndianReader.ReadUInt16(us, 6));
                nLength = (int)BigEndianReader.ReadUInt16(us, 8);
                nOffset = (int)BigEndianReader.ReadUInt16(us, 10);
                // The string lives in the storage area, so the record position is saved here and
                // restored after the jump, keeping the next 12-byte read aligned.
                nextRecordPosition = (int)stream.Position;


                // Rejects a string whose end would fall past the stream; e.g. storageOffset 42,
                // offset 10 and length 20 need a stream of at least 72 bytes.
                if (storageOffset + nOffset + nLength > stream.Length)
                    throw new Exception("Incorrect Name Table");

                stream.Position = storageOffset + nOffset;
                Byte[] buf = new byte[nLength];
                stream.Read(buf, 0, nLength);
                // Platform 3, encoding 4, language 1028: the low bytes hold text in code page 950
                if (record.PlatformId == 3 && record.EncodingId == 4 && record.LanguageId == 1028)
                {
                    System.Text.Encoding enc = System.Text.Encoding.GetEncoding(950);
                    // Only the odd-index bytes carry data. Copying them to the front works in
                    // place because the source index 2j+1 is never behind the target j. Bytes 00
                    // A1 00 B4 become A1 B4, decoded over nLength/2 = 2 bytes.
                    for (int j = 0; j < nLength / 2; j++)
                        buf[j] = buf[2 * j + 1];

                    record.value = enc.GetString(buf, 0, nLength / 2);
                }
                // Platforms 0 and 3 store the string as big-endian UTF-16
                else if (record.PlatformId == 0 || record.PlatformId == 3)
                {
                    // Swaps each byte pair so big-endian UTF-16 becomes the little-endian order
                    // Encoding.Unicode decodes; 00 41 becomes 41 00.
                    for (int j = 0; j < nLength / 2; j++)
                    {
                        byte s = buf[2 * j];
                        buf[2 * j] = buf[2 * j + 1];
                        buf[2 * j + 1] = s;
                    }
                    record.value = encoding.GetString(buf);
                }
                else
                {
                    record.value = CommonUtilities.BytesToString(buf, 0, nLength);
                }



                nameRecords.Add(record);
                // Only records in language 0 or 0x409 feed these two strings, and the null checks
                // keep the first match in record order.
                if (record.LanguageId == 0 || record.LanguageId == 0x409)
                {
                    if (copyright == null && (int)record.NameId == 0)
                    {
                        copyright = record.value;
                    }
                    if (versionString == null && record.NameId == NamingTable.NameId.Version)
                    {
                        versionString = record.value;
                    }
                }
                stream.Position = nextRecordPosition;
            }

        }
        public NamingTable()
        {
        }
        private void ResolveNames()
        {
            // Cached while fontName is non-empty; if every source is empty, the whole scan runs
            // again on each access.
            if (fontName != "")
            {
                return;
            }
            foreach (NamingTable.NameRecord record in NameRecords)
            {
                // Considers platform 3 with language 1028 or 1033, and platform 1 encoding 0
                // language 0. A later match in list order overwrites an earlier one, and Save's
                // sort changes that order.
                if (record.PlatformId == 3 && record.LanguageId == 1028 || (record.PlatformId == 3 && record.LanguageId == 1033 || (record.PlatformId == 1 && record.EncodingId == 0 && record.LanguageId == 0)))
                {
                    if (record.NameId == NamingTable.NameId.FontFamily)
                    {
                        fontFamily = record.value;
                    }
                    if (record.NameId == NamingTable.NameId.FullName)
                    {
                        fontName = record.value;
                    }
                    if (record.NameId == NamingTable.NameId.PostScriptName || record.NameId == NamingTable.NameId.PostScriptCidName)
                    {
                        postScriptName = record.value;
                    }
                }
            }
            // The fallbacks fill gaps from each other: a family of "My Sans" with no full name
            // gives fontName "My Sans" and postScriptName "MySans". Spaces are stripped from a
            // PostScript name found in the records too.
            if (fontFamily == "")
            {
                fontFamily = fontName;
            }
            if (fontName == "")
            {
                fontName = fontFamily;
            }
            if (postScriptName == "")
            {
                postScriptName = fontName.Replace(" ", "");
            }
            postScriptName = postScriptName.Replace(" ", "");
        }
        /// <summary>
        /// Clears the cached names so the next getter re-resolves from the edited records. The
        /// prefix goes onto full names and both PostScript name kinds but not the family, so prefix
        /// "X+" turns "My Sans" into "X+My Sans". Each call adds the prefix again.
        /// </summary>
        public void PrefixNames(string prefix)
        {
            fontName = "";
            postScriptName = "";
            fontFamily = "";
            foreach (NamingTable.NameRecord record in NameRecords)
            {
                if (record.NameId == NamingTable.NameId.FullName || record.NameId == NamingTable.NameId.PostScriptName || record.NameId == NamingTable.NameId.PostScriptCidName)
                {
                    record.value = prefix + record.value;
                }
            }
        }
        public string FontName
        {
            get
            {
                ResolveNames();
                return fontName;
            }
        }
        public string FontFamily
        {
            get
            {
                ResolveNames();
                return fontFamily;
            }
        }
        public string PostScriptName
        {
            get
            {
                ResolveNames();
                return postScriptName;
            }
        }
        public string Copyright
        {
            get
            {
                return copyright;
            }
        }
        public string VersionString
        {
            get
            {
                return versionString;
            }
        }
        [SinceVersion]
        public double Version
        {
            get { return format; }
            set { format = value; }
        }
        /// <summary>
        /// Counts the current list, so it reflects records added or removed after parsing, unlike
        /// the count in the parsed header.
        /// </summary>
        [SinceVersion]
        public int RecordCount
        {
            get
            {
                return nameRecords.Count;
            }
        }
        [SinceVersion]
        public int StorageOffset
        {
            get
            {
                return storageOffset;
            }
        }
        [SinceVersion]
        public List<NamingTable.NameRecord> NameRecords
        {
            get
            {
                return nameRecords;
            }
        }
        public void Save(Stream stream, IFontInfo fontInfo)
        {
            // Writes format 0 whatever Version holds, then the record count and the storage
            // offset. The offset is a 6-byte header plus 12 bytes per record, so 3 records put
            // storage at 42.
            int recordCount = NameRecords.Count;
            BigEndianWriter.WriteInt16(stream, 0);
            BigEndianWriter.WriteUInt16(stream, (uint)recordCount);
            BigEndianWriter.WriteUInt16(stream, (uint)(6 + 12 * recordCount));
            NamingTable.NameRecord temp;
            // Bubble sort of the shared list in place by platform, then encoding, then name id,
            // then language; callers holding NameRecords see the new order after Save.
            for (int i = 0; i < recordCount - 1; i++)
            {
                for (int j = 0; j < recordCount - 1 - i; j++)
                {
                    if (NameRecords[j].PlatformId > NameRecords[j + 1].PlatformId)
                    {
                        temp = NameRecords[j];
                        NameRecords[j] = NameRecords[j + 1];
                        NameRecords[j + 1] = temp;
                    }
                    else if (NameRecords[j].PlatformId == NameRecords[j + 1].PlatformId && NameRecords[j].EncodingId > NameRecords[j + 1].EncodingId)
                    {
                        temp = NameRecords[j];
                        NameRecords[j] = NameRecords[j + 1];
                        NameRecords[j + 1] = temp;
                    }
                    else if (NameRecords[j].PlatformId == NameRecords[j + 1].PlatformId && NameRecords[j].EncodingId == NameRecords[j + 1].EncodingId && (int)NameRecords[j].NameId > (int)NameRecords[j + 1].NameId)
                    {
                        temp = NameRecords[j];
                        NameRecords[j] = NameRecords[j + 1];
                        NameRecords[j + 1] = temp;
                    }
                    else if (NameRecords[j].PlatformId == NameRecords[j + 1].PlatformId && NameRecords[j].EncodingId == NameRecords[j + 1].EncodingId && NameRecords[j].NameId == NameRecords[j + 1].NameId && NameRecords[j].LanguageId > NameRecords[j + 1].LanguageId)
                    {
                        temp = NameRecords[j];
                        NameRecords[j] = NameRecords[j + 1];
                        NameRecords[j + 1] = temp;
                    }
                }
            }
            NamingTable.NameRecord record;
            MemoryStream memoryStream = new MemoryStream();
            // array holds each record's offset within storage; -1 marks a record not yet placed.
            int[] array = new int[recordCount];
            int m;
            for (m = 0; m < recordCount; m++)
            {
                array[m] = -1;
            }

            System.Text.Encoding encoding = System.Text.Encoding.Unicode;
            byte[] buf = null;
            int k, length;
            for (k = 0; k < recordCount; k++)
            {
                record = NameRecords[k];
                BigEndianWriter.WriteInt16(stream, record.PlatformId);
                BigEndianWriter.WriteInt16(stream, record.EncodingId);
                BigEndianWriter.WriteInt16(stream, record.LanguageId);
                BigEndianWriter.WriteInt16(stream, (int)record.NameId);

                // Inverse of the parsing branch: each code page 950 byte goes to an odd index with
                // a zero before it, doubling the length, so A1 B4 becomes 00 A1 00 B4.
                if (record.PlatformId == 3 && record.EncodingId == 4 && record.LanguageId == 1028)
                {
                    byte[] raw = System.Text.Encoding.GetEncoding(950).GetBytes(record.value);
                    buf = new byte[raw.Length * 2];
                    for (length = 0; length < raw.Length; length++)
                        buf[2 * length + 1] = raw[length];
                }
                else if (record.PlatformId == 3 || record.PlatformId == 0)
                {
                    // Encoding.Unicode gives two little-endian bytes per char, and the swap turns
                    // them big-endian: 41 00 becomes 00 41.
                    buf = encoding.GetBytes(record.value);
                    for (length = 0; length < record.value.Length; length++)
                    {
                        byte b = buf[2 * length];
                        buf[2 * length] = buf[2 * length + 1];
                        buf[2 * length + 1] = b;
                    }
                }
                else
                {
                    buf = CommonUtilities.StringToBytes(record.value);
                }

                // The first record with a given text writes its bytes and hands its offset to
                // every later duplicate, so those records point at the shared bytes and write
                // nothing.
                if (array[k] < 0)
                {
                    array[k] = (int)memoryStream.Length;
                    memoryStream.Write(buf, 0, buf.Length);

                    for (int j = k + 1; j < recordCount; j++)
                    {
                        // A duplicate needs equal text, platform, encoding and language, as a
                        // code page 950 record is stored differently from a UTF-16 one.
                        if (NameRecords[k].value == NameRecords[j].value && NameRecords[k].PlatformId == NameRecords[j].PlatformId && NameRecords[k].EncodingId == NameRecords[j].EncodingId && NameRecords[k].LanguageId == NameRecords[j].LanguageId)
                        {
                            array[j] = array[k];
                        }
                    }
                }

                // The length is the encoded byte count, not the character count; a UTF-16 record
                // of 5 chars gives 10.
                BigEndianWriter.WriteInt16(stream, buf.Length);
                BigEndianWriter.WriteUInt16(stream, (uint)array[k]);
            }

            int nLength = (int)memoryStream.Length;
            byte[] storage = new byte[nLength];
            memoryStream.Position = 0L;
            memoryStream.Read(storage, 0, nLength);
            stream.Write(storage, 0, nLength);
        }
        public enum NameId
        {
            Copyright,
            FontFamily,
            SubfamilyName,
            UniqueId,
            FullName,
            Version,
            PostScriptName,
            Trademark,
            Manufacturer,
            Designer,
            Description,
            VendorUrl,
            DesignerUrl,
            License,
            LicenseUrl,
            TypographicFamily = 16,
            TypographicSubfamily,
            CompatibleFullName,
            SampleText,
            PostScriptCidName = 20
        }
        /// <summary>
        /// A reference type, so PrefixNames' edits and Save's swaps act on the same objects the
        /// list holds.
        /// </summary>
        public class NameRecord
        {
            public int PlatformId;
            public int EncodingId;
            public int LanguageId;
            public NamingTable.NameId NameId;
            public string value;
            public NameRecord()
            {
            }
            public NameRecord(int platformId, int encodingId, int languageId, NamingTable.NameId nameId, string value)
            {
                PlatformId = platformId;
                EncodingId = encodingId;
                LanguageId = languageId;
                this.NameId = nameId;
                this.value = value;
            }
        }
    }
}
