using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Dalronia.Fonts
{
    class DigitalSignatureTable : IFontWriter
    {
        // Version number of the DSIG table (0x00000001) 
        private int version;
        // Number of signatures in the table 
        private int recordCount;

        //  Table flags 
        // bit0 1 - all signatures in the table can be verified 
        //0 - some signatures can not be verified 
        private int flags;
        // Array of all signature records 

        private List<SignatureRecord> records = new List<SignatureRecord>();

        /// <summary>
        /// Each record's header points by absolute offset to its signature block; the reader jumps
        /// there and then returns to the next record header.
        /// </summary>
        public DigitalSignatureTable(Stream stream)
        {
            version = (int)BigEndianReader.ReadUInt32(stream);
            recordCount = (int)BigEndianReader.ReadUInt16(stream);
            flags = (int)BigEndianReader.ReadUInt16(stream);

            for (int i = 0; i < RecordCount; i++)
            {
                SignatureRecord record;
                record = new SignatureRecord();

                //Format of the signature record table. Currently, the only valid value is 1.
                record.Format = (int)BigEndianReader.ReadUInt32(stream);

                //Length (in bytes) of the signature table.
                BigEndianReader.ReadUInt32(stream);
                //Offset (in bytes) from the beginning of the DSIG table to the signature block for this record.
                int lofNow = (int)BigEndianReader.ReadUInt32(stream);
                //Save current location
                int offset = (int)stream.Position;
                // Seek to signatureblock
                stream.Seek(lofNow, SeekOrigin.Begin);
                //Reserved for future use. Set to 0.
                record.Reserved1 = (int)BigEndianReader.ReadUInt16(stream);
                //Reserved for future use. Set to 0. 
                record.Reserved2 = (int)BigEndianReader.ReadUInt16(stream);
                //Length (in bytes) of the PKCS#7 packet in the pkcs7 array.
                record.SignatureLength = (int)BigEndianReader.ReadUInt32(stream);
                // Rejects a length that is negative after the cast or runs past the end of the
                // stream before allocating.
                if (record.SignatureLength < 0 || record.SignatureLength > stream.Length - stream.Position)
                    throw new Exception("Incorrect DSIG Table");
                //Contains the PKCS#7 packet with the signature.
                record.Sign = new byte[record.SignatureLength];
                stream.Read(record.Sign, 0, record.SignatureLength);
                Records.Add(record);
                //return to offset
                stream.Seek(offset, SeekOrigin.Begin);
            }

        }

        [SinceVersion]
        public int FormatVersion { get { return (version); } }
        [SinceVersion]
        public int RecordCount { get { return (recordCount); } }
        [SinceVersion]
        public int Flags { get { return (flags); } }
        [SinceVersion]
        public List<SignatureRecord> Records { get { return (records); } }
        /// <summary>
        /// Writes all record headers first and all signature blocks after them, so offsets are
        /// computed before any block is written.
        /// </summary>
        public void Save(Stream stream, IFontInfo fontInfo)
        {

            // Version number of the DSIG table (0x00000001) 
            BigEndianWriter.WriteUInt32(stream, (uint)version);
            //Number of signatures in the table 
            BigEndianWriter.WriteUInt16(stream, (uint)recordCount);
            //  Table flags 
            // bit0 1 - all signatures in the table can be verified
            BigEndianWriter.WriteUInt16(stream, (uint)flags);

            // The first block follows the 8-byte table header and a 12-byte header per record; two
            // records put it at 32.
            int signatureOffset = 8 + (recordCount * 12);
            // recordCount, not records.Count, decides how many records are written, so the list
            // must hold at least that many.
            for (int i = 0; i < recordCount; i++)
            {
                SignatureRecord record = records[i];
                // Each block is its 8-byte header plus the signature bytes, and the running offset
                // advances by that amount.
                int signatureLength = record.Sign.Length + 8;

                //Format of the signature record table. Currently, the only valid value is 1.
                BigEndianWriter.WriteUInt32(stream, (uint)record.Format);
                //Length (in bytes) of the signature table.
                BigEndianWriter.WriteUInt32(stream, (uint)signatureLength);
                //Offset (in bytes) from the beginning of the DSIG table to the signature block for this record.
                BigEndianWriter.WriteUInt32(stream, (uint)signatureOffset);
                signatureOffset += signatureLength;

            }

            for (int i = 0; i < recordCount; i++)
            {
                SignatureRecord record = records[i];
                //Reserved for future use. Set to 0.
                BigEndianWriter.WriteUInt16(stream, (uint)record.Reserved1);
                //Reserved for future use. Set to 0. 
                BigEndianWriter.WriteUInt16(stream, (uint)record.Reserved2);
                //Length (in bytes) of the PKCS#7 packet in the pkcs7 array.
                BigEndianWriter.WriteUInt32(stream, (uint)record.SignatureLength);
                //Contains the PKCS#7 packet with the signature.
                stream.Write(record.Sign, 0, record.SignatureLength);
            }


        }

        public double Version { get { return (version); } }

        public struct SignatureRecord
        {

            //Format of the signature record table. Currently, the only valid value is 1.

            public int Format;
            //Reserved for future use. Set to 0.
            public int Reserved1;
            //Reserved for future use. Set to 0. 
            public int Reserved2;
            //Length (in bytes) of the PKCS#7 packet in the pkcs7 array.
            public int SignatureLength;
            //Contains the PKCS#7 packet with the signature.
            public byte[] Sign;

        }
    }

}
