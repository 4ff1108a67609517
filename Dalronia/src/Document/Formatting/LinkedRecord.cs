/*
 * Parses a property list that is preceded by a 2-byte style index. If an entry carries either of
 * two operation codes, its 4-byte argument gives a stream offset to a length-prefixed block, and
 * that block is parsed as a PropertyList whose entries replace the ones parsed so far.
 */
namespace Document.Formatting
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Document.Binary.Drawing;
	using Document.Binary.Records;
	using Document.Binary.IO;

	internal class LinkedRecord : PropertyList
	{
		public ushort StyleIndex;

		public bool IsOverridden;

		public LinkedRecord()
		{
		}

		/// <summary>
		/// The base parses everything after the first two bytes; GetRange needs at least two bytes,
		/// so a shorter array throws before the style index is read.
		/// </summary>
		public LinkedRecord(byte[] bytes, DataStream stream) : base(new List<byte>(bytes).GetRange(2, bytes.Length - 2).ToArray())
		{
			if (bytes.Length != 0)
			{
				StyleIndex = System.BitConverter.ToUInt16(bytes, 0);
			}

			foreach (PropertyEntry entry in Entries)
			{
				if (entry.Code == PropertyEntry.OperationCode.n6C7E || entry.Code == PropertyEntry.OperationCode.n6A94)
				{
					ReaderBase reader = new BinaryDataReader(stream);
					// The first four argument bytes are read as the stream offset of a 2-byte
					// little-endian length, which is followed by that many bytes of property data.
					uint offset = System.BitConverter.ToUInt32(entry.Arguments, 0);
					byte[] lengthBytes = new byte[2];
					stream.Read(lengthBytes, 0, 2, (System.Int64)(int)offset);
					ushort length = System.BitConverter.ToUInt16(lengthBytes, 0);
					byte[] data = reader.ReadBytes(length);
					PropertyList record = new PropertyList(data);
					// After this assignment, later entries are looked up in the loaded list, not
					// in the original one.
					Entries = record.Entries;
					Entries.Remove(entry);
				}
			}
		}

		public override void Convert<T>(T visitor)
		{
			((Document.Binary.Records.IVisitor<LinkedRecord>)(object)visitor).Visit(this);
		}
	}
}
